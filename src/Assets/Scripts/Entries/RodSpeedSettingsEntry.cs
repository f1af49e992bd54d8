using Assets.Scripts.Helpers;
using UnityEngine;

namespace Assets.Scripts.Entries
{
    /// <summary>
    /// Rod speed settings entry contains pair of movement force and rotation velocity.
    /// </summary>
    public class RodSpeedSettingsEntry
    {
        #region Constructors
        
        /// <summary>
        /// Initializes new instance of RodSpeedSettingsEntry class.
        /// </summary>
        /// <param name="movementForce">Movement force.</param>
        /// <param name="rotationVelocity">Rotation velocity.</param>
        public RodSpeedSettingsEntry(float movementForce, float rotationVelocity)
        {
            this.MovementForce = movementForce;
            this.RotationVelocity = rotationVelocity;
            // RotationVelocityDeviationPlus is set only when GSettings.Inst is first created.
            // Before that it is 0 and the maximum equals the velocity. Afterwards 4 gives 4.5.
            this.RotationVelocityMax = this.RotationVelocity + GSettings.RotationVelocityDeviationPlus;
        }

        #endregion

        #region Public Properties

        //=====================
        // MovementForce
        //=====================
        /// <summary>
        /// Movement force.
        /// </summary>
        public float MovementForce { get; private set; }

        //=====================
        // RotationVelocity
        //=====================
        /// <summary>
        /// Rotation velocity.
        /// </summary>
        public float RotationVelocity { get; private set; }

        //=====================
        // RotationVelocityMax
        //=====================
        /// <summary>
        /// Rotation velocity maximum with deviation.
        /// </summary>
        public float RotationVelocityMax { get; private set; }

        #endregion
    }
}
