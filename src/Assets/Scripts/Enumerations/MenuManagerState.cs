/*
 * Lists menu screens and the step-by-step transitions between them in one enum. Plain screens take
 * low values, the game screens start at 20, the rate screen is 30, and transition steps run from
 * 100 upward. Each move between two screens is split into numbered Step members, two or three per
 * move.
 */
namespace Assets.Scripts.Enumerations
{
    public enum MenuManagerState
    {
        /// <summary>
        /// None is 0, the enum's default value; MainMenu through PauseMenu follow as 1 to 10.
        /// </summary>
        None,
        MainMenu,
        Tutorial1Menu,
        Tutorial2Menu,
        SettingsMenu,
        ArcadeModeMenu,
        ArcadeModeMenuStart,
        ArcadeModeMenuFinish,
        ClassicModeMenuStart,
        ClassicModeMenuFinish,
        PauseMenu,
        /// <summary>
        /// GameMenu is set to 20 and GameMenuGoal becomes 21, so no member takes 11 to 19.
        /// </summary>
        GameMenu = 20,
        GameMenuGoal,
        /// <summary>
        /// RateMenu is fixed at 30, whatever the values above it.
        /// </summary>
        RateMenu = 30,
        /// <summary>
        /// Transitions count up by one from 100, so this run ends at 121. Adding a member inside an
        /// implicitly numbered run shifts every later value up to the next explicit one.
        /// </summary>
        Transition_None_MainMenu = 100,
        Transition_MainMenu_ArcadeModeMenu_Step1,
        Transition_MainMenu_ArcadeModeMenu_Step2,
        Transition_ArcadeModeMenu_MainMenu_Step1,
        Transition_ArcadeModeMenu_MainMenu_Step2,
        Transition_MainMenu_Tutorial1Menu_Step1,
        Transition_MainMenu_Tutorial1Menu_Step2,
        Transition_Tutorial1Menu_Tutorial2Menu_Step1,
        Transition_Tutorial1Menu_Tutorial2Menu_Step2,
        Transition_Tutorial2Menu_MainMenu_Step1,
        Transition_Tutorial2Menu_MainMenu_Step2,
        Transition_MainMenu_SettingsMenu_Step1,
        Transition_MainMenu_SettingsMenu_Step2,
        Transition_SettingsMenu_MainMenu_Step1,
        Transition_SettingsMenu_MainMenu_Step2,
        Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step1,
        Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step2,
        Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step3,
        Transition_ArcadeModeMenuStart_GameMenu_Step1,
        Transition_ArcadeModeMenuStart_GameMenu_Step2,
        Transition_ArcadeModeMenuFinish_ArcadeModeMenuStart_Step1,
        Transition_ArcadeModeMenuFinish_ArcadeModeMenuStart_Step2,
        /// <summary>
        /// Restarts at 125, leaving 122 to 124 without a member; the four pause steps take 125 to
        /// 128.
        /// </summary>
        Transition_GameMenu_PauseMenu_Step1 = 125,
        Transition_GameMenu_PauseMenu_Step2,
        Transition_PauseMenu_GameMenu_Step1,
        Transition_PauseMenu_GameMenu_Step2,
        /// <summary>
        /// Restarts at 130, so the goal steps take 130 to 133 and 129 has no member.
        /// </summary>
        Transition_GameMenu_GameMenuGoal_Step1 = 130,
        Transition_GameMenu_GameMenuGoal_Step2,
        Transition_GameMenuGoal_GameMenu_Step1,
        Transition_GameMenuGoal_GameMenu_Step2,
        /// <summary>
        /// Restarts at 141; the members below count up from here and end at 165.
        /// </summary>
        Transition_PauseMenu_ArcadeModeMenu_Step1 = 141,
        Transition_PauseMenu_ArcadeModeMenu_Step2,
        Transition_PauseMenu_ArcadeModeMenu_Step3,
        Transition_PauseMenu_MainMenu_Step1,
        Transition_PauseMenu_MainMenu_Step2,
        Transition_PauseMenu_MainMenu_Step3,
        Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step1,
        Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step2,
        Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step3,
        Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step1,
        Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step2,
        Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step3,
        Transition_MainMenu_ClassicModeMenuStart_Step1,
        Transition_MainMenu_ClassicModeMenuStart_Step2,
        Transition_MainMenu_ClassicModeMenuStart_Step3,
        Transition_ClassicModeMenuStart_MainMenu_Step1,
        Transition_ClassicModeMenuStart_MainMenu_Step2,
        Transition_ClassicModeMenuStart_MainMenu_Step3,
        Transition_ClassicModeMenuStart_GameMenu_Step1,
        Transition_ClassicModeMenuStart_GameMenu_Step2,
        Transition_ClassicModeMenuFinish_MainMenu_Step1,
        Transition_ClassicModeMenuFinish_MainMenu_Step2,
        Transition_ClassicModeMenuFinish_MainMenu_Step3,
        Transition_ClassicModeMenuFinish_ClassicModeMenuStart_Step1,
        Transition_ClassicModeMenuFinish_ClassicModeMenuStart_Step2
    }
}
