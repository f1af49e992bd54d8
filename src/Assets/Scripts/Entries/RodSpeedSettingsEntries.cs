/*
 * Builds the movement force and rotation velocity settings for a team's four rods from the global
 * GParams values read at the time of the call. The one-argument
 * GetForCurrentMovementForceAndOpponentSkills computes all four entries, with separate formulas
 * when the team is controlled by a HumanPlayer. The two-argument overload calls it and picks one
 * rod's entry. New objects are made on every call and nothing is cached, so changes to GParams or
 * to the team's player take effect on the next call, such as from RodEntities.ResetRodsSpeeds.
 */
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.MonoBehaviours;
using Assets.Scripts.Players;
using System;
using UnityEngine;

namespace Assets.Scripts.Entries
{
    /// <summary>
    /// Container for RodSpeedSettings for Goalkeeper, Defender, Middledefender and Forward rods of the current team.
    /// </summary>
    public class RodSpeedSettingsEntries
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="goalkeeper">Goalkeeper rod.</param>
        /// <param name="defender">Defender rod..</param>
        /// <param name="middledefender">Middledefender rod.</param>
        /// <param name="forward">Forward rod.</param>
        public RodSpeedSettingsEntries(RodSpeedSettingsEntry goalkeeper, RodSpeedSettingsEntry defender, RodSpeedSettingsEntry middledefender, RodSpeedSettingsEntry forward)
        {
            // All four entries are required; the first null one, checked in goalkeeper, defender,
            // middledefender, forward order, raises ArgumentNullException naming that parameter.
            if (goalkeeper == null)
            {
                throw new ArgumentNullException("goalkeeper");
            }

            if (defender == null)
            {
                throw new ArgumentNullException("defender");
            }

            if (middledefender == null)
            {
                throw new ArgumentNullException("middledefender");
            }

            if (forward == null)
            {
                throw new ArgumentNullException("forward");
            }

            this.Goalkeeper = goalkeeper;
            this.Defender = defender;
            this.Middledefender = middledefender;
            this.Forward = forward;
        }

        #endregion

        #region Public Properties

        //=====================
        // Goalkeeper
        //=====================
        /// <summary>
        /// Goalkeeper rod.
        /// </summary>
        public RodSpeedSettingsEntry Goalkeeper { get; private set; }

        //=====================
        // Defender
        //=====================
        /// <summary>
        /// Defender rod.
        /// </summary>
        public RodSpeedSettingsEntry Defender { get; private set; }

        //=====================
        // Middledefender
        //=====================
        /// <summary>
        /// Middledefender rod.
        /// </summary>
        public RodSpeedSettingsEntry Middledefender { get; private set; }

        //=====================
        // Forward
        //=====================
        /// <summary>
        /// Forward rod.
        /// </summary>
        public RodSpeedSettingsEntry Forward { get; private set; }

        #endregion

        #region Public Static Methods

        //====================================
        // GetForCurrentMovementForceAndOpponentSkills
        //====================================
        /// <summary>
        /// Gets RodSpeedSettings for the given team and rodType of the curent MovementForce and OpponentSkills.
        /// </summary>
        /// <returns>RodSpeedSettingsEntry with the given team and rodType.</returns>
        public static RodSpeedSettingsEntry GetForCurrentMovementForceAndOpponentSkills(PlayersTeam team, RodType rodType)
        {
            // Computes the whole set of four entries and returns only the one matching rodType, so
            // this costs the same as the one-argument overload.
            RodSpeedSettingsEntries entry = GetForCurrentMovementForceAndOpponentSkills(team);
            if (rodType == RodType.Goalkeeper)
            {
                return entry.Goalkeeper;
            }
            else if (rodType == RodType.Defender)
            {
                return entry.Defender;
            }
            else if (rodType == RodType.Middledefender)
            {
                return entry.Middledefender;
            }
            else if (rodType == RodType.Forward)
            {
                return entry.Forward;
            }

            // Reached only for a RodType value other than the four handled above, for example an
            // integer cast to the enum.
            throw new InvalidOperationException(string.Format("Unknown RodType '{0}'", rodType));
        }

        //====================================
        // GetForCurrentMovementForceAndOpponentSkills
        //====================================
        /// <summary>
        /// Gets RodSpeedSettingsEntries for the current Movement Force and OpponentSkills.
        /// </summary>
        /// <returns>RodSpeedSettingsEntries for the current Movement Force and OpponentSkills.</returns>
        public static RodSpeedSettingsEntries GetForCurrentMovementForceAndOpponentSkills(PlayersTeam team)
        {
            // Mathf.Lerp clamps its factor to 0..1, so this ranges from 2 (koeff 0) to 5 (koeff
            // 1); a koeff of 0.5 gives 3.5.
            float forwardRotationVelocity = Mathf.Lerp(2f, 5f, GParams.CurrentRodsMovementForceKoeff);
            float opponentSkills = GParams.CurrentOpponentSkills;

            // Scales forwardRotationVelocity into the movement force of the goalkeeper and
            // defender entries; with a forward velocity of 3.5, each gets 2.1875.
            float opponentMovementForceKoeff = 0.625f;

            float defenderRotationVelocity;
            float goalkeeperRotationVelocity;
            float defenderMovementForce;
            float goalkeeperMovementForce;

            // Same test as RodEntity.IsHumanPlayer, repeated here because this method receives
            // only the team and not a rod.
            bool isHumanPlayer = (team == PlayersTeam.Team1 && MainUpdaterBehaviour.PlayersTeam1 is HumanPlayer) ||
                                    (team == PlayersTeam.Team2 && MainUpdaterBehaviour.PlayersTeam2 is HumanPlayer);

            if (isHumanPlayer)
            {
                // Each L1 and L2 value is linear in forwardRotationVelocity, and opponentSkills
                // blends between a goalkeeper line and a defender line. Example with
                // forwardRotationVelocity 3.5 and opponentSkills 0.5: defenderRotationVelocityL2 =
                // 7.72 and goalkeeperRotationVelocityL2 = 9.44, so defenderRotationVelocity =
                // 8.58.
                float defenderRotationVelocityL1 = forwardRotationVelocity * 2.6f + 2.12f;
                float goalkeeperRotationVelocityL1 = forwardRotationVelocity * 2.6f + 4.44f;
                float defenderRotationVelocityL2 = forwardRotationVelocity * 2.64f - 1.52f;
                float goalkeeperRotationVelocityL2 = forwardRotationVelocity * 2.72f - 0.08f;
                float defenderMovementForceL1 = forwardRotationVelocity * 2.64f - 1.52f;
                float goalkeeperMovementForceL1 = forwardRotationVelocity * 2.72f - 0.08f;
                float defenderMovementForceL2 = forwardRotationVelocity * 2.0f + 1.2f;
                float goalkeeperMovementForceL2 = forwardRotationVelocity * 1.6f + 4.6f;
                defenderRotationVelocity = Mathf.Lerp(goalkeeperRotationVelocityL2, defenderRotationVelocityL2, opponentSkills);
                goalkeeperRotationVelocity = Mathf.Lerp(goalkeeperRotationVelocityL1, defenderRotationVelocityL1, opponentSkills);
                defenderMovementForce = Mathf.Lerp(goalkeeperMovementForceL1, defenderMovementForceL1, opponentSkills);
                goalkeeperMovementForce = Mathf.Lerp(goalkeeperMovementForceL2, defenderMovementForceL2, opponentSkills);
            }
            else
            {
                // When the team is not controlled by a HumanPlayer, all four values equal one
                // number from 3.6 (skills 0) to 6 (skills 1); skills 0.5 gives 4.8. Here
                // forwardRotationVelocity affects only the movement force arguments below.
                float value = Mathf.Lerp(3.6f, 6f, opponentSkills);
                defenderRotationVelocity = value;
                goalkeeperRotationVelocity = value;
                defenderMovementForce = value;
                goalkeeperMovementForce = value;
            }

            // Arguments follow goalkeeper, defender, middledefender, forward order, and each
            // RodSpeedSettingsEntry takes movement force first and rotation velocity second. The
            // last two entries take forwardRotationVelocity unscaled as movement force. Each entry
            // also adds GSettings.RotationVelocityDeviationPlus to its rotation velocity for
            // RotationVelocityMax.
            var result = new RodSpeedSettingsEntries(
                new RodSpeedSettingsEntry(forwardRotationVelocity * opponentMovementForceKoeff, goalkeeperRotationVelocity),
                new RodSpeedSettingsEntry(forwardRotationVelocity * opponentMovementForceKoeff, defenderRotationVelocity),
                new RodSpeedSettingsEntry(forwardRotationVelocity, defenderMovementForce),
                new RodSpeedSettingsEntry(forwardRotationVelocity, goalkeeperMovementForce)
                );
            return result;
        }

        #endregion
    }
}
