using Assets.Scripts.Enumerations;
using System;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// RodEntities container for Goalkeeper, Defender, Middledefender and Forward rods.
    /// </summary>
    public class RodEntities
    {
        #region Constructors

        /// <summary>
        /// Creates new instance of RodEntities class.
        /// </summary>
        /// <param name="goalkeeper">Goalkeeper rod.</param>
        /// <param name="defender">Defender rod..</param>
        /// <param name="middledefender">Middledefender rod.</param>
        /// <param name="forward">Forward rod.</param>
        /// <param name="team">Players team the rods belong to.</param>
        public RodEntities(RodEntity goalkeeper, RodEntity defender, RodEntity middledefender, RodEntity forward, PlayersTeam team)
        {
            // All four rods are required. Team is an enum and is not checked.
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
            this.Team = team;
        }

        #endregion

        #region Public Properties

        //=====================
        // Goalkeeper
        //=====================
        /// <summary>
        /// Goalkeeper rod.
        /// </summary>
        public RodEntity Goalkeeper { get; private set; }

        //=====================
        // Defender
        //=====================
        /// <summary>
        /// Defender rod.
        /// </summary>
        public RodEntity Defender { get; private set; }

        //=====================
        // Middledefender
        //=====================
        /// <summary>
        /// Middledefender rod.
        /// </summary>
        public RodEntity Middledefender { get; private set; }

        //=====================
        // Forward
        //=====================
        /// <summary>
        /// Forward rod.
        /// </summary>
        public RodEntity Forward { get; private set; }

        //=====================
        // Team
        //=====================
        /// <summary>
        /// Rods team.
        /// </summary>
        public PlayersTeam Team { get; private set; }

        #endregion

        #region Public Methods

        //========================
        // GetPlayerByRigidBody
        //========================
        /// <summary>
        /// Gets player with the given rigid body.
        /// </summary>
        /// <param name="rigidbody">The rigidbody.</param>
        /// <returns>Player with the given rigid body or null if it is not found.</returns>
        public PlayerEntity GetPlayerByRigidBody(Rigidbody rigidbody)
        {
            PlayerEntity player;

            // Rods are searched from goalkeeper to forward, and the first match wins. The result
            // is null when no player owns the body.
            player = this.Goalkeeper.GetPlayerByRigidBody(rigidbody);
            if (player != null)
            {
                return player;
            }

            player = this.Defender.GetPlayerByRigidBody(rigidbody);
            if (player != null)
            {
                return player;
            }

            player = this.Middledefender.GetPlayerByRigidBody(rigidbody);
            if (player != null)
            {
                return player;
            }

            player = this.Forward.GetPlayerByRigidBody(rigidbody);
            return player;
        }

        //======================
        // GetArray
        //======================
        /// <summary>
        /// Returns RodEntity array representation for this rods group. 
        /// Array is used to avoid many if statements.
        /// </summary>
        /// <returns>RodEntity array for this rods group.</returns>
        public RodEntity[] GetArray()
        {
            // A new array is built on every call, always in goalkeeper, defender, middledefender,
            // forward order.
            return new RodEntity[] { this.Goalkeeper, this.Defender, this.Middledefender, this.Forward };
        }

        //============================
        // ResetRodsSpeeds
        //============================
        /// <summary>
        /// Reset rods speed settings for all rods in this group. Used in the update methods.
        /// </summary>
        public void ResetRodsSpeeds()
        {
            // Reads the current GParams on every call and builds new entries, so a difficulty
            // change takes effect on the next reset.
            var settings = Entries.RodSpeedSettingsEntries.GetForCurrentMovementForceAndOpponentSkills(this.Team);
            this.Goalkeeper.SetRodSpeeds(settings.Goalkeeper);
            this.Defender.SetRodSpeeds(settings.Defender);
            this.Middledefender.SetRodSpeeds(settings.Middledefender);
            this.Forward.SetRodSpeeds(settings.Forward);
        }

        #endregion
    }
}
