/*
 * Drives the game from a fresh start with Game's command strings to check edge cases: a locked
 * arcade level button, kicks with the ball out of reach or behind a figure, which collider names
 * count as shot hits, and Escape on a menu that has no back action. Each test begins with
 * Game.Start, so statics are reset over a new settings file, and WaitFor runs frames until a menu
 * state is reached, failing after 600.
 */
using System.Linq;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Managers;
using Assets.Scripts.Settings;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules and error paths that the jobs rest on, where a job's own test does not take them.
    /// </summary>
    public class FaultsTests
    {
        [Fact]
        public void LockedArcadeLevelOnlyFlipsAndDoesNotStart()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);
            game.Do("click MainMenu_Play");
            game.WaitFor(MenuManagerState.ArcadeModeMenu);

            // With no saved progress the test expects level index 3 to be locked: a click must
            // only turn the button, giving a nonzero x rotation, and leave the level to play at 0.
            game.Do("click ArcadeModeMenu_Level_3", "wait 5");
            Assert.NotEqual(0f, GameObject.Find("ArcadeModeMenu_Level_3").transform.eulerAngles.x);
            Assert.Equal(0, StoredSettings.Inst.ArcadeMode_LevelToPlay);
            // Play still opens level index 0, shown as LEVEL 1, so the locked click changed
            // nothing.
            game.Do("click ArcadeModeMenu_Play");
            game.WaitFor(MenuManagerState.ArcadeModeMenuStart);
            Assert.Equal("LEVEL 1", Game.Text("ArcadeModeMenuStart_Level"));
        }

        [Fact]
        public void KickIgnoresABallOutOfAFiguresReachOrBehindIt()
        {
            Game.Start();
            var ball = BallsManager.Inst.Balls[0];
            var player = RodsManager.Inst.RodsTeam1.Defender.Players[0];
            float z = player.Rod.Position.z;

            // On the rod's z line, 0.1 beside the figure's centre is within reach and starts a
            // hold, while 1 unit beside must leave HoldBallStarted null.
            ball.Position = new Vector3(player.PositionXCentered + 0.1f, ball.Position.y, z);
            BallsManager.Inst.HandleBallHitByPlayer(player, ball);
            Assert.NotNull(ball.HoldBallStarted);

            ball.Position = new Vector3(player.PositionXCentered + 1f, ball.Position.y, z);
            BallsManager.Inst.HandleBallHitByPlayer(player, ball);
            Assert.Null(ball.HoldBallStarted);

            // With the hold direction forward, a ball 0.5 behind the rod's z must not start a hold
            // either.
            ball.SetHoldBallDirection(Vector3.forward);
            ball.Position = new Vector3(player.PositionXCentered, ball.Position.y, z - 0.5f);
            BallsManager.Inst.HandleBallHitByPlayer(player, ball);
            Assert.Null(ball.HoldBallStarted);
        }

        [Fact]
        public void TableBaseIsNotAHitButABoardIs()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);
            var ball = BallsManager.Inst.Balls[0];
            ball.SetHoldBallDirection(Vector3.forward);

            // Only the collider's name differs: an object named Base must neither start a hold nor
            // play Shot, while one named Board must play Shot.
            new GameObject("Base").AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
            game.Do("wait 1");
            Assert.Null(ball.HoldBallStarted);
            Assert.DoesNotContain("Shot", AudioSource.played);

            new GameObject("Board").AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
            game.Do("wait 1");
            Assert.Contains("Shot", AudioSource.played);
        }

        [Fact]
        public void BackKeyPressesOnlyTheActiveMenusBack()
        {
            var game = Game.Start();
            game.WaitFor(MenuManagerState.MainMenu);
            // On the main menu, Escape must change nothing and play no Kick, while on the arcade
            // start screen it plays exactly one Kick and returns to the level menu.
            game.Do("key Escape", "wait 20");
            Assert.True(MenuManager.Inst.IsState(MenuManagerState.MainMenu));
            Assert.DoesNotContain("Kick", AudioSource.played);

            game.OpenArcadeStartScreen();
            int kicks = AudioSource.played.Count(v => v == "Kick");
            game.Do("key Escape");
            Assert.Equal(kicks + 1, AudioSource.played.Count(v => v == "Kick"));
            game.WaitFor(MenuManagerState.ArcadeModeMenu);
        }
    }
}
