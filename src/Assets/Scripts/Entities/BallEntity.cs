using System;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// Game ball entity.
    /// </summary>
    public class BallEntity
    {
        #region Constructor

        /// <summary>
        /// Initializes new instance of BallEntity class.
        /// </summary>
        /// <param name="rigidbody">The rigid body.</param>
        public BallEntity(Rigidbody rigidbody)
        {
            // A ball always has a rigidbody; every member reads it.
            if (rigidbody == null)
            {
                throw new ArgumentNullException("rigidbody");
            }

            Rigidbody = rigidbody;
        }

        #endregion

        #region Public Properties

        //=====================
        // Rigidbody
        //=====================
        /// <summary>
        /// Ball rigidbody.
        /// </summary>
        public Rigidbody Rigidbody { get; private set; }

        //---------------------
        // HoldBallDirection
        //---------------------
        /// <summary>
        /// Ball direction, that is setted when player hold ball.
        /// </summary>
        public Vector3 HoldBallDirection { get; private set; }

        //---------------------
        // HoldBallStarted
        //---------------------
        /// <summary>
        /// Date time, when player holds ball.
        /// </summary>
        public DateTime? HoldBallStarted { get; private set; }

        //=====================
        // Position
        //=====================
        /// <summary>
        /// Ball position.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                // Reads and writes the rigidbody directly, not through MovePosition.
                return Rigidbody.position;
            }

            set
            {
                Rigidbody.position = value;
            }
        }

        #endregion

        #region Public Methods

        //===============================
        // SetHoldBallDirection
        //===============================
        /// <summary>
        /// Called when player holds ball by the mouse.
        /// </summary>
        /// <param name="direction">Direction of the ball.</param>
        public void SetHoldBallDirection(Vector3 direction)
        {
            // Each call restarts the hold timer.
            HoldBallDirection = direction;
            HoldBallStarted = DateTime.UtcNow;
        }

        //===============================
        // ReleaseBallDirection
        //===============================
        /// <summary>
        /// Release ball direction field.
        /// </summary>
        public void ReleaseBallDirection()
        {
            // Only the start time is cleared and HoldBallDirection keeps its last value. A null
            // HoldBallStarted is the sign that the ball is not held.
            HoldBallStarted = null;
        }

        #endregion
    }
}
