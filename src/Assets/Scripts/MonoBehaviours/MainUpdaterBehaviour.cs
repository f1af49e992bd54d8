/*
 * Drives the game's managers and both team controllers from Unity's callbacks, passing Awake,
 * Start, Update, FixedUpdate and OnGUI on to them in a fixed order. Awake must run first because
 * it creates the team controllers and collects the back-button objects that Update uses. An Escape
 * press becomes a click on whichever back buttons are active.
 */
using Assets.Scripts.Cameras;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers;
using Assets.Scripts.Managers.AdvertisementManagers;
using Assets.Scripts.Managers.InAppProductManagers;
using Assets.Scripts.Players;
using UnityEngine;

namespace Assets.Scripts.MonoBehaviours
{
    public class MainUpdaterBehaviour : MonoBehaviour
    {
        private GameObject[] _backButtonObjects;

        /// <summary>
        /// Static so that other code can reach the team controllers. Both stay null until Awake has
        /// run.
        /// </summary>
        public static BasePlayer PlayersTeam1 { get; private set; }

        public static BasePlayer PlayersTeam2 { get; private set; }

        public void Awake()
        {
            InAppProductManager.Inst.Awake();


            // Both flags are set to false here, so debug mode is off and team 1 gets a
            // HumanPlayer, while team 2 always gets an AIPlayer.
            GParams.IsDebugMode = false;
            GParams.IsTeam1AIMode = false;

            if (GParams.IsTeam1AIMode)
            {
                PlayersTeam1 = new AIPlayer(PlayersTeam.Team1);
            }
            else
            {
                PlayersTeam1 = new HumanPlayer(PlayersTeam.Team1);
            }
            PlayersTeam2 = new AIPlayer(PlayersTeam.Team2);



            MenuManager.Inst.Awake();



            _backButtonObjects = new[] 
            {
                GameObjectsCache.Inst.GameMenu_Back, 
                GameObjectsCache.Inst.SettingsMenu_Back, 
                GameObjectsCache.Inst.PauseMenu_Back, 
                GameObjectsCache.Inst.ArcadeModeMenu_Back, 
                GameObjectsCache.Inst.ArcadeModeMenuStart_Back, 
                GameObjectsCache.Inst.ArcadeModeMenuFinish_Back,
                GameObjectsCache.Inst.ClassicModeMenuStart_Back,
                GameObjectsCache.Inst.ClassicModeMenuFinish_Back,
            };
        }

        public void Start()
        {
            AdvertisementManager.Inst.Start();
        }

        /// <summary>
        /// Managers update before the team controllers, and the Escape check runs last in the
        /// frame.
        /// </summary>
        public void Update()
        {
            AdvertisementManager.Inst.Update();
            MenuManager.Inst.Update();
            BallsManager.Inst.Update();
            GameManager.Inst.Update();
            
            PlayersTeam1.Update();
            PlayersTeam2.Update();

            handleBackButton();
        }

        public void FixedUpdate()
        {
            AdvertisementManager.Inst.FixedUpdate();
            CameraPro.Inst.FixedUpdate();
            MenuManager.Inst.FixedUpdate();

            PlayersTeam1.FixedUpdate();
            PlayersTeam2.FixedUpdate();
        }

        public void OnGUI()
        {
            AdvertisementManager.Inst.OnGUI();
            GameManager.Inst.OnGUI();
        }

        /// <summary>
        /// Only a pause during GameMenu is redirected to PauseMenu. In any other menu state nothing
        /// changes.
        /// </summary>
        public void OnApplicationPause()
        {
            if (MenuManager.Inst.State == MenuManagerState.GameMenu)
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.PauseMenu,
                    MenuManagerState.GameMenu);
            }
        }

        /// <summary>
        /// SendMessage makes an Escape press act like clicking each active back button. If several
        /// are active, each one receives the message.
        /// </summary>
        private void handleBackButton()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }

            for (int i = 0; i < _backButtonObjects.Length; i++)
            {
                var go = _backButtonObjects[i];
                if (go.activeInHierarchy)
                {
                    go.SendMessage("OnMouseDown");
                }
            }
        }
    }
}
