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
        /// <param name="movememntForce">Movement force.</param>
        /// <param name="rotationVeloctiy">Rotation velocity.</param>
        public RodSpeedSettingsEntry(float movememntForce, float rotationVeloctiy)
        {
            this.MovementForce = movememntForce;
            this.RotationVeloctiy = rotationVeloctiy;
            // RotationVelocityDeviationPlus is set only when GSettings.Inst is first created.
            // Before that it is 0 and the maximum equals the velocity. Afterwards 4 gives 4.5.
            this.RotationVeloctiyMax = this.RotationVeloctiy + GSettings.RotationVelocityDeviationPlus;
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
        // RotationVeloctiy
        //=====================
        /// <summary>
        /// Rotation velocity.
        /// </summary>
        public float RotationVeloctiy { get; private set; }

        //=====================
        // RotationVeloctiyMax
        //=====================
        /// <summary>
        /// Rotation velocity maximum with deviation.
        /// </summary>
        public float RotationVeloctiyMax { get; private set; }

        #endregion
    }
}
