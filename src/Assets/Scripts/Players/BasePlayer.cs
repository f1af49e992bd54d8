using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers;
using System;

namespace Assets.Scripts.Players
{
    /// <summary>
    /// Player of rods.
    /// </summary>
    public abstract class BasePlayer
    {
        #region Constructors

        /// <summary>
        /// Creates an instance of the player with specified team.
        /// </summary>
        /// <param name="playersTeam">Team of the player.</param>
        protected BasePlayer(PlayersTeam playersTeam)
        {
            // Each player is bound to one team's rods once, at construction; the rod managers must
            // already hold both teams' rods by then.
            Rods = playersTeam == PlayersTeam.Team1
                ? RodsManager.Inst.RodsTeam1.GetArray()
                : RodsManager.Inst.RodsTeam2.GetArray();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets rods which are handled by the player.
        /// </summary>
        protected RodEntity[] Rods { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Is called every frame, if the MonoBehaviour is enabled.
        /// </summary>
        public virtual void Update()
        {
        }

        /// <summary>
        /// This function is called every fixed framerate frame, if the MonoBehaviour is enabled.
        /// </summary>
        public virtual void FixedUpdate()
        {
        }

        #endregion

        #region Not public methods
        
        /// <summary>
        /// Gets the ball which is handled by the player.
        /// </summary>
        protected BallEntity GetNearestBallByX()
        {
            // Always the first ball; Balls must not be empty while the game menu is active, or
            // this throws.
            return BallsManager.Inst.Balls[0];
        }
        
        /// <summary>
        /// Handle movement and rotation of the rods.
        /// </summary>
        /// <param name="handleMovement">If true, the method will handle movement of the rods.</param>
        protected void HandleRods(bool handleMovement)
        {
            for (int i = 0; i < Rods.Length; i++)
            {
                // Outside the game menu every rod is held upright and neither moved nor aimed at
                // the ball.
                if (MenuManager.Inst.State != MenuManagerState.GameMenu)
                {
                    Rods[i].SetRotationPositionMode(Rods[i].VerticalAngle);
                    continue;
                }
                
                BallEntity ball = GetNearestBallByX();
                if (handleMovement)
                {
                    handleRodMovement(Rods[i], ball);
                }
                handleRodRotation(Rods[i], ball);
            }
        }

        /// <summary>
        /// Handle movement of the rods.
        /// </summary>
        /// <param name="rod">Rod which is handled.</param>
        /// <param name="ball">The ball.</param>
        /// <returns>Handled player.</returns>
        private PlayerEntity handleRodMovement(RodEntity rod, BallEntity ball)
        {
            // Null means the ball sits between the rod and its kick zone, so the ball's current X
            // is used with no projection.
            Plane? planeForIntersection = null;
            if (rod.Team == PlayersTeam.Team1)
            {
                // For team 1, a ball beyond the kick distance in +Z is projected onto the plane
                // ahead; a ball behind the rod is projected onto the rod's own plane.
                if (ball.Position.z > rod.Position.z + GSettings.Inst.KickDistance)
                {
                    planeForIntersection = rod.PlanePlusZ;
                }
                else if (ball.Position.z < rod.Position.z)
                {
                    planeForIntersection = rod.Plane;
                }
            }
            else
            {
                // Team 2 mirrors team 1: its forward direction is -Z.
                if (ball.Position.z < rod.Position.z - GSettings.Inst.KickDistance)
                {
                    planeForIntersection = rod.PlaneMinusZ;
                }
                else if (ball.Position.z > rod.Position.z)
                {
                    planeForIntersection = rod.Plane;
                }
            }
            Vector3? intersection = planeForIntersection != null
                ? Helper.GetPointOnPlaneByPointAndDirection(planeForIntersection.Value, ball.Position, ball.Rigidbody.velocity)
                : null;

            // A projection can return null, for example when the ball moves parallel to the plane;
            // the current X is then used.
            float ballPosX = intersection != null ? intersection.Value.x : ball.Position.x;
            PlayerEntity nearestPlayer = getNearestToThePointPlayer(rod, ballPosX, true);

            // Team 2's rods point the opposite way along X, so the offset is sign-flipped.
            // Example: ball X 0.3, figure offset 0.1 gives 0.2 for team 1 and -0.2 for team 2.
            int dir = (rod.Team == PlayersTeam.Team1 ? 1 : -1);

            // Moves the rod so that the nearest figure's rest offset lands on the target X; the
            // result is clamped to the rod's travel.
            float posX = dir*(ballPosX - nearestPlayer.RelativePositionXCentered);
            rod.Joint.targetPosition = new Vector3(0, Mathf.Clamp(posX, -rod.Limit, rod.Limit), 0);

            return nearestPlayer;
        }

        /// <summary>
        /// Handle rotations of the rods.
        /// </summary>
        private void handleRodRotation(RodEntity rod, BallEntity ball)
        {
            float dir = (rod.Team == PlayersTeam.Team1) ? 1f : -1f;
            // Positive means the ball is in front of the rod in its team's attack direction, for
            // either team.
            float diffZ = dir * (ball.Position.z - rod.Position.z);

            bool isKickMode = false;
            // A ball in front but farther than the kick distance leaves the rod upright so the
            // figures do not block play.
            if (diffZ >= 0)
            {
                if (Mathf.Abs(diffZ) <= GSettings.Inst.KickDistance)
                {
                    // Кик на контроле
                    isKickMode = true;
                }
                else
                {
                    // Перебегание на защиту
                    rod.SetRotationPositionMode(rod.VerticalAngle);
                }
            }
            else
            {
                if (Mathf.Abs(diffZ) <= GSettings.Inst.KickDistance)
                {
                    // Кик на контроле
                    isKickMode = true;
                }
                else if (Mathf.Abs(diffZ) <= GSettings.Inst.KickDistanceExtended)
                {
                    // Only the computer lets defenders kick balls behind them within the extended
                    // distance; a person's defenders stay upright.
                    if (rod.Type == RodType.Defender && this is AIPlayer)
                    {
                        // Кик экстрапятка первый защитника
                        isKickMode = true;
                    }
                    else
                    {
                        // Перебегание на защиту
                        rod.SetRotationPositionMode(rod.VerticalAngle);
                    }
                }
                else
                {
                    if (rod.Type == RodType.Defender)
                    {
                        if (this is AIPlayer)
                        {
                            // Кик экстрапяток защитников
                            isKickMode = true;
                        }
                        else
                        {
                            // Перебегание на защиту
                            rod.SetRotationPositionMode(rod.VerticalAngle);
                        }
                    }
                    else
                    {
                        // Non-defender rods lie horizontal when the ball is far behind, so the
                        // ball can pass under them.
                        rod.SetRotationPositionMode(rod.HorizontalAngle);
                    }
                }
            }

            if (isKickMode)
            {
                // Uses current figure positions rather than rest offsets, because the rod may have
                // slid.
                PlayerEntity nearestPlayer = getNearestToThePointPlayer(rod, ball.Position.x, false);
                var diff = (ball.Position.x - nearestPlayer.PositionXCentered);
                // Spins only when a figure is within KickDiffX of the ball on X; otherwise the rod
                // stays upright.
                if (Math.Abs(diff) <= GSettings.Inst.KickDiffX)
                {
                    rod.SetRotationVelocityMode();
                }
                else
                {
                    rod.SetRotationPositionMode(rod.VerticalAngle);
                }
            }
        }

        /// <summary>
        /// Find a player whose X position is the nearest to the specified point.
        /// </summary>
        /// <param name="rod">Rod which is handled.</param>
        /// <param name="pos">Position of the point.</param>
        /// <param name="useInitialPos">If true, specified position will be used as initial position of the player.</param>
        /// <returns>Nearest to the point player.</returns>
        private PlayerEntity getNearestToThePointPlayer(RodEntity rod, float pos, bool useInitialPos)
        {
            // With no figures on the rod this returns null and the caller's dereference throws.
            PlayerEntity nearest = null;
            float dist = 0;
            for (int i = 0; i < rod.Players.Length; i++)
            {
                float d;
                if (useInitialPos)
                {
                    d = pos - rod.Players[i].RelativePositionXCentered;
                }
                else
                {
                    d = pos - rod.Players[i].PositionXCentered;
                }
                // Keeps the first figure on a tie, since only a strictly smaller distance replaces
                // it.
                if (nearest == null || Mathf.Abs(d) < Math.Abs(dist))
                {
                    nearest = rod.Players[i];
                    dist = d;
                }
            }
            return nearest;
        }

        #endregion
    }
}
