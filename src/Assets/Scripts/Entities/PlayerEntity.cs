using System;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// Game player.
    /// </summary>
    public class PlayerEntity
    {
        #region Constants

        /// <summary>
        /// Offset from the body's x to the player's center. Team1 subtracts it and Team2 adds it.
        /// </summary>
        private const float CENTER_OFFSET = 0.21f;

        #endregion

        #region Constructor
        
        /// <summary>
        /// Initializes new instance of PlayerEntity class.
        /// </summary>
        /// <param name="rigidbody">The rigidbody.</param>
        public PlayerEntity(Rigidbody rigidbody)
        {
            if (rigidbody == null)
            {
                throw new ArgumentNullException("rigidbody");
            }

            Rigidbody = rigidbody;
        }

        #endregion
    
        #region Public Properties

        //=====================
        // Rod
        //=====================
        /// <summary>
        /// Rod that contains this player.
        /// </summary>
        public RodEntity Rod { get; private set; }

        //=====================
        // Rigidbody
        //=====================
        /// <summary>
        /// Player rigidbody.
        /// </summary>
        public Rigidbody Rigidbody { get; private set; }

        //=====================
        // PositionXCentered
        //=====================
        /// <summary>
        /// Player x-position centered.
        /// </summary>
        public float PositionXCentered
        {
            get
            {
                // Needs InitializeRod to have run, or Rod is null. Example: a Team1 body at x 1.0
                // gives 0.79.
                return Rod.Team == Enumerations.PlayersTeam.Team1 ? Rigidbody.position.x - CENTER_OFFSET : Rigidbody.position.x + CENTER_OFFSET;
            }
        }

        //=====================
        // RelativePositionXCentered
        //=====================
        /// <summary>
        /// Player relative x-position centered.
        /// </summary>
        public float RelativePositionXCentered
        {
            get
            {
                // Offset from the rod's own body x, so it stays the same as the rod slides.
                return this.PositionXCentered - Rod.Position.x;
            }
        }

        #endregion

        #region Public Methods

        //========================
        // InitializeRod
        //========================
        /// <summary>
        /// Initializes rod for this player.
        /// It is could be not initialized in the constructor, because one rod has 4 players.
        /// </summary>
        /// <param name="rod">The rod.</param>
        internal void InitializeRod(RodEntity rod)
        {
            // Called by the RodEntity constructor once per player.
            if (rod == null)
            {
                throw new ArgumentNullException("rod");
            }

            Rod = rod;
        }

        #endregion
    }
}
