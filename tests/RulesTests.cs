/*
 * Checks the score, settings, arcade progress, statistics, opponent tuning, label and rod speed
 * rules directly, without running frames. xUnit builds a new instance for each test, so the
 * constructor's Game.NewProcess gives every test reset statics over a new, empty settings file.
 * Game.Restart inside a test then rereads that file to prove what was saved.
 */
using Assets.Scripts.Entries;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers;
using Assets.Scripts.Settings;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules that run without the scene.
    /// </summary>
    public class RulesTests
    {
        public RulesTests()
        {
            Game.NewProcess();
        }

        [Fact]
        public void GoalsCountToTheLimitAndNonJuggleTakesOneFromTheComputer()
        {
            // Both limits are 2. The first Team2 goal and the first Team1 goal both return false.
            // In NonJuggle a Team1 goal also takes one from Team2, so Team2 drops from 1 to 0 and
            // the call returns true as Team1 reaches 2. Team2 then stays at 0 instead of going
            // negative, and Team1 keeps counting to 3 past its limit.
            var score = new GameScore { Team1_Max = 2, Team2_Max = 2 };

            Assert.False(score.AddGoal(PlayersTeam.Team2));
            Assert.False(score.AddGoal(PlayersTeam.Team1));
            Assert.Equal(1, score.Team2);

            StoredSettings.Inst.GamePlayStyle = GamePlayStyle.NonJuggle;
            Assert.True(score.AddGoal(PlayersTeam.Team1));
            Assert.Equal(0, score.Team2);
            score.AddGoal(PlayersTeam.Team1);
            Assert.Equal(0, score.Team2);
            Assert.False(score.AddGoal(PlayersTeam.Team2));
            Assert.Equal(3, score.Team1);
        }

        [Fact]
        public void SettingsWrapClampAndAreKeptAcrossARestart()
        {
            var settings = StoredSettings.Inst;
            // Two toggles return to Arcade, and a third leaves Classic. Four speed toggles land on
            // Normal and nine mode toggles land on God, so both settings wrap around. Movement 2
            // clamps to 1 and tilt 0 clamps to 0.05.
            settings.ToggleGamePlayStyle();
            settings.ToggleGamePlayStyle();
            Assert.Equal(GamePlayStyle.Arcade, settings.GamePlayStyle);
            settings.ToggleGamePlayStyle();
            for (int i = 0; i < 4; i++)
            {
                settings.ArcadeMode_ToggleOpponentSpeed();
            }
            for (int i = 0; i < 9; i++)
            {
                settings.ClassicMode_TogglePlayStyleMode();
            }
            settings.SetMovementSensitivity(2f);
            settings.SetTiltSensitivity(0f);
            settings.ToggleSound();
            settings.ToggleCameraMode();

            Game.Restart();
            settings = StoredSettings.Inst;
            Assert.Equal(GamePlayStyle.Classic, settings.GamePlayStyle);
            Assert.Equal(OpponentSpeed.Normal, settings.ArcadeMode_OpponentSpeed);
            Assert.Equal(ClassicPlayStyleMode.God, settings.ClassicPlayStyleMode);
            Assert.Equal(1f, settings.MovementSensitivity);
            Assert.Equal(0.05f, settings.TiltSensitivity);
            Assert.False(settings.IsSoundOn);
            Assert.True(settings.IsDynamicCamera);
        }

        [Fact]
        public void ArcadeProgressNeverDropsAndTheLevelStopsAtTheFurthestPlayed()
        {
            var settings = StoredSettings.Inst;
            // A win at Fast stores 3 for level 0, and neither a later Slow win nor a loss may
            // lower it.
            settings.ArcadeMode_OpponentSpeed = OpponentSpeed.Fast;
            settings.ArcadeMode_SetLevelsProgress(true);
            settings.ArcadeMode_OpponentSpeed = OpponentSpeed.Slow;
            settings.ArcadeMode_SetLevelsProgress(true);
            settings.ArcadeMode_SetLevelsProgress(false);
            // IncrementLevelToPlay fails until UpdateMaxPlayedLevel raises the furthest level from
            // 0 to 1. It then moves to level 1 once and stops. The loss saved afterwards records 0
            // for level 1, while level 2 stays at -1.
            Assert.False(settings.ArcadeMode_IncrementLevelToPlay());
            Assert.True(settings.ArcadeMode_UpdateMaxPlayedLevel());
            Assert.True(settings.ArcadeMode_IncrementLevelToPlay());
            Assert.False(settings.ArcadeMode_IncrementLevelToPlay());
            settings.ArcadeMode_SetLevelsProgress(false);

            Game.Restart();
            settings = StoredSettings.Inst;
            Assert.Equal(new[] { 3, 0, -1 }, new[] { settings.ArcadeMode_LevelsProgress[0], settings.ArcadeMode_LevelsProgress[1], settings.ArcadeMode_LevelsProgress[2] });
            Assert.Equal(1, settings.ArcadeMode_LevelToPlay);
            Assert.Equal(1, settings.ArcadeMode_MaxPlayedLevel);
            // With level 49 set, UpdateMaxPlayedLevel must report no change.
            settings.ArcadeMode_SetLevelToPlay(49);
            Assert.False(settings.ArcadeMode_UpdateMaxPlayedLevel());
        }

        [Fact]
        public void GodStatisticsAreKeptAcrossARestart()
        {
            // In God mode, one win and two losses are saved as GodT1 1 and GodT2 2.
            StoredSettings.Inst.ClassicPlayStyleMode = ClassicPlayStyleMode.God;
            StoredSettings.Inst.ClassicMode_UpdateStatistic(true);
            StoredSettings.Inst.ClassicMode_UpdateStatistic(false);
            StoredSettings.Inst.ClassicMode_UpdateStatistic(false);

            Game.Restart();
            Assert.Equal(1, StoredSettings.Inst.ClassicMode_GodT1);
            Assert.Equal(2, StoredSettings.Inst.ClassicMode_GodT2);
        }

        [Fact]
        public void OpponentSkillGrowsByLevelAndEachSpeedTakesItsThird()
        {
            // Level index 0 gives skill 0.02 and index 60 gives 1. The speed results fit one third
            // per speed plus a third of the input: Slow at 1 gives 0.3333, Normal at 0.5 gives
            // 0.5, and Fast at 0 gives 0.6666.
            StoredSettings.Inst.ArcadeMode_SetLevelToPlay(0);
            Assert.Equal(0.02f, GameManager.Inst.ArcadeMode_GetOpponentSkills(), 4);
            StoredSettings.Inst.ArcadeMode_SetLevelToPlay(60);
            Assert.Equal(1f, GameManager.Inst.ArcadeMode_GetOpponentSkills(), 4);

            Assert.Equal(0.3333f, GameManager.Inst.ArcadeMode_GetOpponentSpeedKoeff(1f), 4);
            StoredSettings.Inst.ArcadeMode_OpponentSpeed = OpponentSpeed.Normal;
            Assert.Equal(0.5f, GameManager.Inst.ArcadeMode_GetOpponentSpeedKoeff(0.5f), 3);
            StoredSettings.Inst.ArcadeMode_OpponentSpeed = OpponentSpeed.Fast;
            Assert.Equal(0.6666f, GameManager.Inst.ArcadeMode_GetOpponentSpeedKoeff(0f), 4);
        }

        [Fact]
        public void LabelsNameEachValueAndNAOtherwise()
        {
            var converters = EnumerationsConverters.Inst;
            // Each converter returns an upper-case label for a known value and N/A for NonJuggle
            // or for out-of-range numbers such as 5 and 3.
            Assert.Equal("CLASSIC", converters.ConvertGamePlayStyle(GamePlayStyle.Classic));
            Assert.Equal("N/A", converters.ConvertGamePlayStyle(GamePlayStyle.NonJuggle));
            Assert.Equal("GOD", converters.ConvertClassicPlayStyleMode(ClassicPlayStyleMode.God));
            Assert.Equal("N/A", converters.ConvertClassicPlayStyleMode((ClassicPlayStyleMode)5));
            Assert.Equal("FAST", converters.ConvertOpponentSpeed(OpponentSpeed.Fast));
            Assert.Equal("N/A", converters.ConvertOpponentSpeed((OpponentSpeed)3));
        }

        [Fact]
        public void ComputerRodsShareOneSpeedThatGrowsWithSkill()
        {
            // With movement force koeff 0.5 and skill 0.5, team 2's middle defender gets movement
            // force 3.5 and the goalkeeper 0.625 of that, about 2.19. All four rods share rotation
            // velocity 4.8, and asking for the forward alone returns 3.5.
            GParams.CurrentRodsMovementForceKoeff = 0.5f;
            GParams.CurrentOpponentSkills = 0.5f;

            var entries = RodSpeedSettingsEntries.GetForCurrentMovementForceAndOpponentSkills(PlayersTeam.Team2);

            Assert.Equal(3.5f * 0.625f, entries.Goalkeeper.MovementForce, 4);
            Assert.Equal(3.5f, entries.Middledefender.MovementForce, 4);
            foreach (var entry in new[] { entries.Goalkeeper, entries.Defender, entries.Middledefender, entries.Forward })
            {
                Assert.Equal(4.8f, entry.RotationVelocity, 4);
            }
            Assert.Equal(3.5f, RodSpeedSettingsEntries.GetForCurrentMovementForceAndOpponentSkills(PlayersTeam.Team2, RodType.Forward).MovementForce, 4);
        }
    }
}
