/*
 * Lets a user slide one team's rods together while BasePlayer.HandleRods(false) keeps rotation
 * automatic; mouse X movement read in Update and the Horizontal axis read in FixedUpdate both feed
 * one position clamped to [-1, 1], which Update then applies to every rod.
 */
using UnityEngine;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Managers;
using Assets.Scripts.Settings;

namespace Assets.Scripts.Players
{
    /// <summary>
    /// Player, which is controlled by a user.
    /// </summary>
    public class HumanPlayer : BasePlayer
    {
        #region Fields

        private float _rodsPosition;
        /// <summary>
        /// Seeded at construction so the first frame's mouse delta is measured from the real
        /// pointer position, not from zero.
        /// </summary>
        private float _prevMousePositionX = Input.mousePosition.x;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Creates an instance of the player of specified team.
        /// </summary>
        /// <param name="playersTeam">Player's team.</param>
        public HumanPlayer(PlayersTeam playersTeam)
            : base(playersTeam)
        {
        }

        #endregion

        #region Public methods

        public override void Update()
        {
            HandleRods(false);

            float diff = Input.mousePosition.x - _prevMousePositionX;
            // The baseline is refreshed before the menu check, so pointer motion made outside the
            // game doesn't land as one jump on return.
            _prevMousePositionX = Input.mousePosition.x;

            if (MenuManager.Inst.State != MenuManagerState.GameMenu)
            {
                return;
            }

            if (!Input.GetMouseButtonDown(0) && diff != 0)
            {
                // Apply start aspect ratio
                float aspectMultiplier = 768f / Screen.width;
                // Apply sensitivity
                float speed = Mathf.Lerp(0.002f, 0.017f, StoredSettings.Inst.MovementSensitivity);

                // Example: sensitivity 0.4 gives speed 0.002 + 0.4 × 0.015 = 0.008; at a screen
                // width of 1536 the multiplier is 0.5, so a 50 px move adds 0.2.
                _rodsPosition = Mathf.Clamp(_rodsPosition + speed * aspectMultiplier * diff, -1, 1);
            }

            for (int i = 0; i < Rods.Length; i++)
            {
                Rods[i].SetLinearPosition(_rodsPosition);
            }
        }

        public override void FixedUpdate()
        {
            if (MenuManager.Inst.State != MenuManagerState.GameMenu)
            {
                return;
            }

            const float movementSpeed = 0.1f;

            float axisH = Input.GetAxis("Horizontal");
            if (axisH != 0)
            {
                _rodsPosition = Mathf.Clamp(_rodsPosition + movementSpeed * axisH, -1, 1);
            }
        }

        public void ResetRodsPosition()
        {
            _rodsPosition = 0;
        }

        #endregion
    }
}
