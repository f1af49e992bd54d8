/*
 * Moves and turns all of one team's rods in unison from two debug input axes, with no ball
 * tracking: FixedUpdate accumulates a shared linear position in [-1, 1] and a rotation in [-90,
 * 90], and Update pushes both values to every rod each frame.
 */
using UnityEngine;
using Assets.Scripts.Enumerations;

namespace Assets.Scripts.Players
{
    /// <summary>
    /// Player, which is used for debug purposes
    /// </summary>
    public class DebugPlayer : BasePlayer
    {
        #region Fields

        private float _rodsPosition;
        private float _rodsRotation;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of the player of specified team.
        /// </summary>
        /// <param name="playersTeam">Players team.</param>
        public DebugPlayer(PlayersTeam playersTeam)
            : base(playersTeam)
        {
        }

        #endregion

        #region Public methods

        public override void Update()
        {
            for (int i = 0; i < Rods.Length; i++)
            {
                Rods[i].SetLinearPosition(_rodsPosition);
                Rods[i].SetRotationPositionMode(_rodsRotation);
            }
        }

        public override void FixedUpdate()
        {
            const float movementSpeed = 0.1f;
            const float rotationSpeed = 1;

            float axisH = Input.GetAxis("PlayersDebugMovement");
            if (axisH != 0)
            {
                // Each fixed step adds 0.1 times the axis, so a held full axis of 1 goes from the
                // centre to the end of the range in 10 steps.
                _rodsPosition = Mathf.Clamp(_rodsPosition + movementSpeed * axisH, -1, 1);
            }

            float axisV = Input.GetAxis("PlayersDebugRotation");
            if (axisV != 0)
            {
                _rodsRotation = Mathf.Clamp(_rodsRotation + rotationSpeed * axisV, -90, 90);
            }
        }

        #endregion
    }
}
