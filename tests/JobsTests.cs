/*
 * Runs each feature of the game end to end on Game's fresh scene: launch counting and rating
 * prompts, the main menu toggles, the tutorial, settings steps, the arcade and classic menus and
 * matches, pause, ads and purchases, and debug components added by command. Each test begins with
 * Game.Start, which can seed the settings file with tab-separated key and value lines, and then
 * alternates commands with WaitFor on a MenuManagerState. Saved values are checked by calling
 * Game.Restart, which clears every static and reruns type initializers over the same settings
 * file, and then reading StoredSettings.Inst. Game.Launch after a Restart brings up a new engine
 * in the way a next launch would.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers;
using Assets.Scripts.Managers.AdvertisementManagers;
using Assets.Scripts.MonoBehaviours;
using Assets.Scripts.Players;
using Assets.Scripts.Settings;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test for each job of the game, through the start's scene and commands.
    /// </summary>
    public class JobsTests
    {
        [Fact]
        public void LaunchSlidesTheMainMenuInAndCountsTheLaunch()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);

            // An x position near 0, to three decimals, means the Play button has finished sliding
            // in, and SettingsMenu must not be shown yet.
            Assert.Equal(0f, GameObject.Find("MainMenu_Play").transform.localPosition.x, 3);
            Assert.Null(GameObject.Find("SettingsMenu"));
            // Restart rebuilds the statics from the settings file, so reading LaunchesAmount
            // afterwards shows that the single launch was saved.
            Game.Restart();
            Assert.Equal(1, StoredSettings.Inst.LaunchesAmount);
        }

        [Fact]
        public void EveryThirdLaunchAsksForARatingUntilRated()
        {
            // Seeding LaunchesAmount 2 makes this the third launch, which must show the rating
            // menu, and No must open no link.
            var game = Game.Start("LaunchesAmount\t2");
            game.WaitFor(MenuManagerState.RateMenu);
            game.Do("click RateMenu_No");
            game.WaitFor(MenuManagerState.MainMenu);
            Assert.Empty(Application.opened);

            // Three more restart and launch cycles reach launch 6, the next multiple of three, so
            // the rating menu returns, and Yes must open exactly one store link.
            for (int launch = 4; launch <= 6; launch++)
            {
                Game.Restart();
                game = Game.Launch();
            }
            game.WaitFor(MenuManagerState.RateMenu);
            game.Do("click RateMenu_Yes");
            game.WaitFor(MenuManagerState.MainMenu);
            Assert.Equal(new[] { "market://details?id=com.LorriNix.ActionFoosball" }, Application.opened);

            // Launches 7 to 9 include 9, a multiple of three, yet each must reach MainMenu.
            // WaitFor would fail if the rating menu blocked the way, so after a rating the prompt
            // must not return.
            for (int launch = 7; launch <= 9; launch++)
            {
                Game.Restart();
                game = Game.Launch();
            }
            game.WaitFor(MenuManagerState.MainMenu);
        }

        [Fact]
        public void SoundButtonFlipsOffIsSavedAndSilencesTheGame()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);

            // A flip shown with a rotation material ends on the new sound state's face.
            GameObject.Find("MainMenu_Sound").GetComponent<MenuItemRotateOnClick>().RotationMaterial = GameObjectsCache.Inst.Material_Button_120x120;
            // Kick is the only sound, played by this click before the sound turns off, and the
            // following Settings click must add nothing to the played list.
            game.Do("click MainMenu_Sound", "wait 40");
            Assert.Equal("Button_SoundOff_Material", Game.Material("MainMenu_Sound"));
            Assert.Equal(new[] { "Kick" }, AudioSource.played);
            int played = AudioSource.played.Count;
            game.Do("click MainMenu_Settings");
            Assert.Equal(played, AudioSource.played.Count);

            // After Restart the settings file is read again, confirming that IsSoundOn was saved
            // as false.
            Game.Restart();
            Assert.False(StoredSettings.Inst.IsSoundOn);
        }

        [Fact]
        public void PlayStyleTogglesToClassicWhichPlayOpens()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);

            // One toggle from the fresh settings gives CLASSIC, and Play must then open the
            // classic start screen instead of the arcade level menu.
            game.Do("click MainMenu_PlayStyle", "wait 40");
            Assert.Equal("CLASSIC", Game.Text("MainMenu_PlayStyle"));
            game.Do("click MainMenu_Play");
            game.WaitFor(MenuManagerState.ClassicModeMenuStart);

            Game.Restart();
            Assert.Equal(GamePlayStyle.Classic, StoredSettings.Inst.GamePlayStyle);
        }

        [Fact]
        public void DynamicViewMovesTheCameraAfterTheBall()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);
            game.Do("click MainMenu_Camera", "wait 40");
            Assert.Equal("DYNAMIC VIEW", Game.Text("MainMenu_Camera"));

            game.StartArcadeMatch();
            // The camera position at match start is the reference, and after the wait its height
            // must have dropped by more than 0.1.
            Vector3 top = Camera.main.transform.position;
            game.Do("wait 30");

            Assert.True(Camera.main.transform.position.y < top.y - 0.1f);
        }

        [Fact]
        public void TutorialShowsTwoPagesThenTheMainMenu()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);

            game.Do("click MainMenu_Tutorial");
            game.WaitFor(MenuManagerState.Tutorial1Menu);
            // A tap at 384, 640 advances from the first tutorial page to the second, and a second
            // tap returns to the main menu.
            game.Do("tap 384 640");
            game.WaitFor(MenuManagerState.Tutorial2Menu);
            Assert.Equal("HOW TO PLAY 2/2", Game.Text("Tutorial2Menu"));
            game.Do("tap 384 640");
            game.WaitFor(MenuManagerState.MainMenu);
        }

        [Fact]
        public void SettingsMoveInFivePercentStepsWithinFiveToHundredAndAreSaved()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);
            game.Do("click MainMenu_Settings");
            game.WaitFor(MenuManagerState.SettingsMenu);

            // Tilt goes from 50 % to 55 % with one plus. Ten more plus clicks would reach 105 %,
            // so the 100 % readout shows the upper clamp, and ten minus clicks on move must bottom
            // out at 5 %.
            game.Do("click SettingsMenu_TiltPlus");
            Assert.Equal("55 %", Game.Text("SettingsMenu_TiltText"));
            for (int i = 0; i < 10; i++)
            {
                game.Do("click SettingsMenu_TiltPlus", "click SettingsMenu_MoveMinus");
            }
            Assert.Equal("100 %", Game.Text("SettingsMenu_TiltText"));
            Assert.Equal("5 %", Game.Text("SettingsMenu_MoveText"));

            // The saved values are fractions, so 100 % is stored as 1 and 5 % as 0.05.
            Game.Restart();
            Assert.Equal(1f, StoredSettings.Inst.TiltSensitivity);
            Assert.Equal(0.05f, StoredSettings.Inst.MovementSensitivity);
        }

        [Fact]
        public void ArcadeLevelMenuShowsFiftyLevelsWithStarsLocksAndTheCurrentOne()
        {
            // The seeded progress is a furthest played level of 2, with three stars for level 0
            // and one star for level 1. Level 3 lies beyond the furthest played level, so it must
            // show locked.
            var game = Game.Start("ArcadeMode_MaxPlayedLevel\t2", "ArcadeMode_LevelsProgress\t3;1");
            game.WaitFor(MenuManagerState.MainMenu);
            game.Do("click MainMenu_Play");
            game.WaitFor(MenuManagerState.ArcadeModeMenu);

            // Button labels are one-based, so button index i shows i + 1 across all
            // GSettings.ARCADE_MODE_LEVELS buttons.
            for (int i = 0; i < GSettings.ARCADE_MODE_LEVELS; i++)
            {
                Assert.Equal((i + 1).ToString(), Game.Text("ArcadeModeMenu_Level_" + i));
            }
            Assert.Equal("Button_ArcadeMode_Star3Current_Material", Game.Material("ArcadeModeMenu_Level_0"));
            Assert.Equal("Button_ArcadeMode_Star1_Material", Game.Material("ArcadeModeMenu_Level_1"));
            Assert.Equal("Button_ArcadeMode_Locked_Material", Game.Material("ArcadeModeMenu_Level_3"));

            // Choosing level 2 moves the current marker: level 2 turns Current, level 0 keeps only
            // its Star3 face, and LevelToPlay is stored as 2.
            game.Do("click ArcadeModeMenu_Level_2");
            Assert.Equal("Button_ArcadeMode_Current_Material", Game.Material("ArcadeModeMenu_Level_2"));
            Assert.Equal("Button_ArcadeMode_Star3_Material", Game.Material("ArcadeModeMenu_Level_0"));
            Assert.Equal(2, StoredSettings.Inst.ArcadeMode_LevelToPlay);
        }

        [Fact]
        public void ArcadeStartScreenShowsLevelSkillAndSpeedWithStars()
        {
            var game = Game.Start();
            game.OpenArcadeStartScreen();

            // Fresh settings open level 1 at 2% skill and SLOW speed with one star. One speed
            // click moves to NORMAL with two stars.
            Assert.Equal("LEVEL 1", Game.Text("ArcadeModeMenuStart_Level"));
            Assert.Equal("2%", Game.Text("ArcadeModeMenuStart_OpponentSkills"));
            Assert.Equal("SLOW", Game.Text("ArcadeModeMenuStart_OpponentSpeed"));
            Assert.Equal("Stars1_Material", Game.Material("ArcadeModeMenuStart_Stars"));
            game.Do("click ArcadeModeMenuStart_OpponentSpeed", "wait 40");
            Assert.Equal("NORMAL", Game.Text("ArcadeModeMenuStart_OpponentSpeed"));
            Assert.Equal("Stars2_Material", Game.Material("ArcadeModeMenuStart_Stars"));
        }

        [Fact]
        public void ArcadeMatchIsPlayedToItsFinishScreen()
        {
            var game = Game.Start();
            game.StartArcadeMatch();
            Assert.Contains("Whistle", AudioSource.played);

            // Moving the mouse right from x 300 to 400 must push every team 1 rod to a positive
            // linear position, and a negative horizontal axis must push them all negative.
            var rods = RodsManager.Inst.RodsTeam1.GetArray();
            game.Do("mouse 300 640", "mouse 400 640");
            Assert.All(rods, v => Assert.True(v.LastSetLinearPosition > 0));
            game.Do("axis Horizontal -1", "wait 15", "axis Horizontal 0");
            Assert.All(rods, v => Assert.True(v.LastSetLinearPosition < 0));
            // A left tilt must draw a left arrow, either green or red, and nine draws starting
            // with texture Ball must be recorded.
            game.Do("tilt -0.5", "wait 1", "tilt 0");
            Assert.Contains(GUI.drawn, v => v.StartsWith("texture ArrowGreenLeft") || v.StartsWith("texture ArrowRedLeft"));
            Assert.Equal(9, GUI.drawn.Count(v => v.StartsWith("texture Ball")));

            // With no further input the computer scores first, leaving Team2 at 1. Tapping the
            // goal screen resumes play and must add exactly one whistle.
            game.WaitFor(MenuManagerState.GameMenuGoal);
            Assert.Equal(1, GameManager.Inst.Score.Team2);
            Assert.Contains("Goal", AudioSource.played);
            int whistles = AudioSource.played.Count(v => v == "Whistle");
            game.Do("tap 384 640");
            game.WaitFor(MenuManagerState.GameMenu);
            Assert.Equal(whistles + 1, AudioSource.played.Count(v => v == "Whistle"));

            // Each goal screen is tapped away, with up to 1500 frames of waiting per goal, until
            // the finish screen appears. With no player input the match ends in a red YOU LOSE at
            // level 1.
            while (!MenuManager.Inst.IsState(MenuManagerState.ArcadeModeMenuFinish))
            {
                game.WaitUntil(() => MenuManager.Inst.IsState(MenuManagerState.GameMenuGoal) || MenuManager.Inst.IsState(MenuManagerState.ArcadeModeMenuFinish), 1500);
                game.Do("tap 384 640");
            }
            Assert.Equal("YOU LOSE", Game.Text("ArcadeModeMenuFinish_Text"));
            Assert.Equal(Color.red.ToString(), Game.TextColor("ArcadeModeMenuFinish_Text").ToString());
            Assert.Equal("LEVEL 1", Game.Text("ArcadeModeMenuFinish_Level"));

            // Next still advances to LEVEL 2 after a loss. Level 0 is saved with 0 stars, and the
            // furthest played level becomes 1.
            game.Do("click ArcadeModeMenuFinish_Next");
            game.WaitFor(MenuManagerState.ArcadeModeMenuStart);
            Assert.Equal("LEVEL 2", Game.Text("ArcadeModeMenuStart_Level"));
            Game.Restart();
            Assert.Equal(0, StoredSettings.Inst.ArcadeMode_LevelsProgress[0]);
            Assert.Equal(1, StoredSettings.Inst.ArcadeMode_MaxPlayedLevel);
        }

        [Fact]
        public void ClassicStartScreenSetsTheComputersSkillAndRodSpeed()
        {
            // GamePlayStyle 1 seeds classic play, so Play opens the classic start screen. One mode
            // click turns BEGINNER into ADVANCED, and the match then applies opponent skill 0.25
            // and a team 2 forward rotation velocity of 4.2.
            var game = Game.Start("GamePlayStyle\t1");
            game.WaitFor(MenuManagerState.MainMenu);
            game.Do("click MainMenu_Play");
            game.WaitFor(MenuManagerState.ClassicModeMenuStart);
            Assert.Equal("BEGINNER", Game.Text("ClassicModeMenuStart_Mode"));

            game.Do("click ClassicModeMenuStart_Mode", "wait 40");
            Assert.Equal("ADVANCED", Game.Text("ClassicModeMenuStart_Mode"));
            game.Do("click ClassicModeMenuStart_Play");
            game.WaitFor(MenuManagerState.GameMenu);

            Assert.Equal(0.25f, GParams.CurrentOpponentSkills);
            Assert.Equal(4.2f, RodsManager.Inst.RodsTeam2.Forward.RotationVelocity, 3);
        }

        [Fact]
        public void ClassicFinishCountsTheResultPerLevelAndHighlightsTheCurrentOne()
        {
            // ClassicPlayStyleMode 1 is checked as the advanced row below. Setting Team2 to one
            // below its maximum lets the computer's next goal end the match as a loss.
            var game = Game.Start("GamePlayStyle\t1", "ClassicPlayStyleMode\t1");
            game.WaitFor(MenuManagerState.MainMenu);
            game.Do("click MainMenu_Play");
            game.WaitFor(MenuManagerState.ClassicModeMenuStart);
            game.Do("click ClassicModeMenuStart_Play");
            game.WaitFor(MenuManagerState.GameMenu);

            GameManager.Inst.Score.Team2 = GameManager.Inst.Score.Team2_Max - 1;
            game.WaitFor(MenuManagerState.ClassicModeMenuFinish);
            Assert.Equal("YOU LOSE", Game.Text("ClassicModeMenuFinish_Text"));
            // The loss is counted in the advanced row's team 2 cell, and that row's label turns
            // blue while the beginner label stays black. Repeat returns to the start screen, and
            // the count survives a Restart.
            Assert.Equal("1", Game.Text("ClassicModeMenuFinish_AdvancedT2"));
            Assert.Equal(Color.blue.ToString(), Game.TextColor("ClassicModeMenuFinish_AdvancedText").ToString());
            Assert.Equal(Color.black.ToString(), Game.TextColor("ClassicModeMenuFinish_BeginnerText").ToString());

            game.Do("click ClassicModeMenuFinish_Repeat");
            game.WaitFor(MenuManagerState.ClassicModeMenuStart);
            Game.Restart();
            Assert.Equal(1, StoredSettings.Inst.ClassicMode_AdvancedT2);
        }

        [Fact]
        public void PauseComesFromBackEscapeAndTheAppPausingAndLeavesToTheLevelMenu()
        {
            var game = Game.Start();
            game.StartArcadeMatch();

            // Three pause sources are tried in order. After the first two, Play resumes the match.
            // The app pause leaves the pause menu open, and its Back button must lead to the
            // arcade level menu.
            foreach (string pause in new[] { "click GameMenu_Back", "key Escape", "pause" })
            {
                game.Do(pause);
                game.WaitFor(MenuManagerState.PauseMenu);
                if (pause != "pause")
                {
                    game.Do("click PauseMenu_Play");
                    game.WaitFor(MenuManagerState.GameMenu);
                }
            }
            game.Do("click PauseMenu_Back");
            game.WaitFor(MenuManagerState.ArcadeModeMenu);
        }

        [Fact]
        public void BackKeyPressesTheActiveMenusBack()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);
            game.Do("click MainMenu_Settings");
            game.WaitFor(MenuManagerState.SettingsMenu);

            // From Settings, Escape acts as that menu's back button and lands on the main menu.
            game.Do("key Escape");
            game.WaitFor(MenuManagerState.MainMenu);
        }

        [Fact]
        public void UnpaidPlayerSeesTheStripAndABoughtProductRemovesTheAds()
        {
            // The list collects each purchase callback, so the failed purchase and the later
            // successful one can both be checked.
            var results = new List<BillingResult>();
            var game = Game.Start();
            AndroidInAppPurchaseManager.ActionProductPurchased += results.Add;
            game.WaitUntil(() => AdvertisementManager.Inst.IsInitialized);
            game.Do("wait 2");

            // Before any purchase there is one banner, and the remove-ads strip is drawn 768 by
            // 128 at the origin. A tap at y 1250 must produce exactly one unsuccessful purchase
            // result and keep the HomeAd state.
            Assert.Single(Object.FindObjectOfType<AndroidAdMobController>().banners);
            Assert.Contains(GUI.drawn, v => v.StartsWith("texture RemoveAD_Texture at (x:0, y:0, width:768, height:128)"));
            game.Do("tap 384 1250", "wait 2");
            Assert.False(Assert.Single(results).isSuccess);
            Assert.Equal(AdvertisementManagerState.HomeAd, AdvertisementManager.Inst.State);

            // Once the next purchase is allowed to succeed, the main menu's remove-ad button must
            // switch to AdFree. The banners, the strip and the button then all disappear, and the
            // camera sits at (0, 11.8, -2.38).
            AndroidInAppPurchaseManager.instance.LetNextPurchaseSucceed();
            game.Do("click MainMenu_RemoveAd", "wait 2");
            Assert.Equal(AdvertisementManagerState.AdFree, AdvertisementManager.Inst.State);
            Assert.Empty(Object.FindObjectOfType<AndroidAdMobController>().banners);
            Assert.DoesNotContain(GUI.drawn, v => v.Contains("RemoveAD"));
            Assert.Null(GameObject.Find("MainMenu_RemoveAd"));
            Assert.Equal(new Vector3(0, 11.8f, -2.38f), Camera.main.transform.position);
        }

        [Fact]
        public void RodSpeedOverlayShowsTeamOneLowerLeftAndTeamTwoLowerRight()
        {
            var game = Game.Start();
            game.StartArcadeMatch();
            // The expected labels show team 1's F, M, D and G speeds on the lower left and four
            // equal team 2 speeds on the lower right, zero-padded to two decimals.
            game.Do("add RodKickDisplay MainUpdater", "wait 1");

            Assert.Contains(GUI.drawn, v => v == "label LowerLeft \"F:07.78 | M:05.38 | D:05.38 | G:09.65\"");
            Assert.Contains(GUI.drawn, v => v == "label LowerRight \"03.65 | 03.65 | 03.65 | 03.65\"");
        }

        [Fact]
        public void DebugPlayerSlidesAndTurnsAllItsRodsTogether()
        {
            var game = Game.Start();
            // The debug player is driven directly. Five fixed updates at full positive movement
            // and one update at rotation -1 must leave every team 2 rod at half its limit and
            // turned -5 degrees about the up axis.
            var player = new DebugPlayer(PlayersTeam.Team2);
            game.Do("axis PlayersDebugMovement 1", "axis PlayersDebugRotation -1");
            for (int i = 0; i < 5; i++)
            {
                player.FixedUpdate();
            }
            player.Update();

            foreach (var rod in RodsManager.Inst.RodsTeam2.GetArray())
            {
                Assert.Equal(rod.Limit * 0.5f, rod.Joint.targetPosition.y, 4);
                Assert.True(rod.Joint.targetRotation == Quaternion.AngleAxis(-5, Vector3.up));
            }
        }

        [Fact]
        public void SpinnerTurnsHundredDegreesASecondAboutY()
        {
            var game = Game.Start();
            // After the wait, the Rotate component on MainUpdater must have brought its y angle to
            // 100, to one decimal.
            game.Do("add Rotate MainUpdater", "wait 50");

            Assert.Equal(100f, GameObject.Find("MainUpdater").transform.eulerAngles.y, 1);
        }

        [Fact]
        public void LogViewerHookDrawsTheReportersLines()
        {
            var game = Game.Start();
            // Reporter and ReporterGUI are added together. Sending Kick to Ball, which has no
            // receiver, must produce an error line that appears among the drawn GUI text.
            game.Do("add Reporter MainUpdater", "add ReporterGUI MainUpdater");
            GameObject.Find("Ball").SendMessage("Kick");
            game.Do("wait 1");

            Assert.Contains(GUI.drawn, v => v.Contains("Error: SendMessage Kick has no receiver!"));
        }
    }
}
