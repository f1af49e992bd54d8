/*
 * Runs the ball each frame: it pulls the ball back inside the table walls, detects goals and hands
 * results to score, settings and menu managers, and shapes the ball's motion. Shaping covers
 * damping outside play, the post-kick hold, a speed cap, corner escape and a minimum forward
 * speed. HandleBallHitByPlayer computes a kick, and Update then enforces it for 500 ms through the
 * ball's hold state. Kick targets come from getOptimalKickTargetPoint. For forward rods it
 * projects enemy players onto the goal line to find open gaps. For other rods it aims between or
 * around the next enemy rod's players. Only the first ball is ever created or reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Entities;
using Assets.Scripts.Helpers;
using Assets.Scripts.Settings;
using Assets.Scripts.Cameras;
using Assets.Scripts.Managers.AdvertisementManagers;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Менеджер шаров: управлением шарами в игровом процессе.
    /// </summary>
    public class BallsManager
    {
        private static BallsManager _inst;

        private BallsManager()
        {
            // Creates the single ball on first use and centres it.
            ResetBalls();

            // The corner dead zone starts 1 unit in from the side and end walls.
            _deadZoneX = GSettings.Inst.TableInternalX_Half - 1f;
            _deadZoneZ = GSettings.Inst.TableInternalZ_Half - 1f;
        }

        public static BallsManager Inst
        {
            get { if (_inst == null) _inst = new BallsManager(); return _inst; }
        }

        public BallEntity[] Balls { get; private set; }

        public void Update()
        {
            for (int i = 0; i < Balls.Length; i++)
            {
                BallEntity ball = Balls[i];
                // Runs before the goal test. Any ball beyond an end wall outside the gate width is
                // pushed back inside first, so only balls in the gate pocket count as goals.
                checkBallOutOfSpace(ball);

                // The goal and movement rules apply only while both the current and the target
                // menu state are GameMenu. Otherwise the ball loses 10% of its speed each frame
                // until it settles.
                if ((MenuManager.Inst.State != Enumerations.MenuManagerState.GameMenu) || (MenuManager.Inst.TargetState != Enumerations.MenuManagerState.GameMenu))
                {
                    ball.Rigidbody.velocity *= 0.9f;
                }
                else
                {
                    if ((ball.Position.z > GSettings.Inst.TableInternalZ_Half) || (ball.Position.z < -GSettings.Inst.TableInternalZ_Half))
                    {
                        // Crossing +z credits Team1, and crossing -z credits Team2.
                        GameManager.Inst.Score.AddGoal((ball.Position.z > GSettings.Inst.TableInternalZ_Half) ? Enumerations.PlayersTeam.Team1 : Enumerations.PlayersTeam.Team2);

                        if (GameManager.Inst.Score.Team1HasWon || GameManager.Inst.Score.Team2HasWon)
                        {
                            if (StoredSettings.Inst.GamePlayStyle == Enumerations.GamePlayStyle.Arcade)
                            {
                                StoredSettings.Inst.ArcadeMode_UpdateMaxPlayedLevel();
                                StoredSettings.Inst.ArcadeMode_SetLevelsProgress(GameManager.Inst.Score.Team1HasWon);
                                MenuManager.Inst.SetTargetState(Enumerations.MenuManagerState.ArcadeModeMenuFinish, Enumerations.MenuManagerState.GameMenu);
                            }
                            else if (StoredSettings.Inst.GamePlayStyle == Enumerations.GamePlayStyle.Classic)
                            {
                                StoredSettings.Inst.ClassicMode_UpdateStatistic(GameManager.Inst.Score.Team1HasWon);
                                MenuManager.Inst.SetTargetState(Enumerations.MenuManagerState.ClassicModeMenuFinish, Enumerations.MenuManagerState.GameMenu);
                            }
                        }
                        else
                        {
                            // A goal that does not decide the match moves to the goal menu.
                            // Whether a match is won is left to the Score object.
                            MenuManager.Inst.SetTargetState(Enumerations.MenuManagerState.GameMenuGoal, Enumerations.MenuManagerState.GameMenu);
                        }

                        SoundManager.Inst.Play(Enumerations.SoundType.Goal);
                    }
                    else
                    {
                        // For 500 ms after a kick, the ball's velocity is forced to the kick
                        // velocity on every frame. After that, the hold is released.
                        if (ball.HoldBallStarted.HasValue)
                            if ((DateTime.UtcNow - ball.HoldBallStarted.Value).TotalMilliseconds <= 500)
                                ball.Rigidbody.velocity = ball.HoldBallDirection;
                            else
                                ball.ReleaseBallDirection();

                        // The squared speed is compared first so the square root is only taken
                        // when clamping is needed.
                        if (ball.Rigidbody.velocity.sqrMagnitude > GSettings.Inst.BallMaxVelocitySq)
                        {
                            ball.Rigidbody.velocity = Vector3.ClampMagnitude(ball.Rigidbody.velocity, GSettings.Inst.BallMaxVelocity);
                        }

                        // In a corner, the push toward the centre replaces the minimum-speed rule
                        // for this frame.
                        bool applyingForceInDeadZone = applyForceInDeadZone(ball);
                        if (!applyingForceInDeadZone)
                        {
                            RodEntity nearestRod = RodsManager.Inst.GetNearestRodByZ(ball.Position.z);
                            // The minimum z speed is enforced only when the ball is more than
                            // KickDistance from the nearest rod, so balls near a player can stop.
                            if (Mathf.Abs(nearestRod.Position.z - ball.Position.z) > GSettings.Inst.KickDistance)
                            {
                                if (Mathf.Abs(ball.Rigidbody.velocity.z) < GSettings.Inst.BallMinVelocityZ)
                                {
                                    // A z velocity of exactly 0 is pushed toward -z.
                                    float z = (ball.Rigidbody.velocity.z > 0) ? GSettings.Inst.BallMinVelocityZ : -GSettings.Inst.BallMinVelocityZ;
                                    ball.Rigidbody.velocity = new Vector3(ball.Rigidbody.velocity.x, ball.Rigidbody.velocity.y, z);
                                }
                            }
                        }

                        if ((StoredSettings.Inst.IsDynamicCamera) && (Balls.Length == 1))
                        {
                            // t is 0 across the first quarter of the table from the -z end and
                            // rises to 1 at +z. For a table 100 long, s = 25 and a ball at z = 0
                            // gives (0 + 50 - 25) / 75 ≈ 0.33.
                            float s = GSettings.Inst.TableInternalZ / 4f;
                            float t = Mathf.Clamp01((ball.Position.z + GSettings.Inst.TableInternalZ_Half - s) / (GSettings.Inst.TableInternalZ - s));
                            CameraPro.Inst.SetStartFinishKoeff(t);
                        }
                    }
                }
            }

            // Resets the camera factor whenever play is not on screen, including during menu
            // transitions where the ball loop took the damping branch.
            if (MenuManager.Inst.State != Enumerations.MenuManagerState.GameMenu)
                CameraPro.Inst.SetStartFinishKoeff(0f);
        }

        public BallEntity GetBallByRigidBody(Rigidbody rigidbody)
        {
            // Searches linearly and throws rather than return null, so callers must pass the
            // rigidbody of a known ball.
            BallEntity ball = Balls.Where(v => v.Rigidbody == rigidbody).FirstOrDefault();
            if (ball == null)
                throw new InvalidOperationException("Can't get 'BallEntity' for 'RigidBody'");

            return ball;
        }

        public void ResetBalls(bool setInitialVelocity = false, bool playWhistle = false)
        {
            // The array is built only once. Later calls reuse the same ball.
            if (Balls == null)
                Balls = new BallEntity[] { new BallEntity(GameObjectsCache.Inst.Ball) };

            // Centres only the first ball, keeping its height and its current velocity unless
            // setInitialVelocity replaces it.
            Balls[0].Position = new Vector3(0f, Balls[0].Position.y, 0f);
            if (setInitialVelocity)
                Balls[0].Rigidbody.velocity = new Vector3(0f, 0f, GSettings.Inst.BallMinVelocityZ);

            if (playWhistle)
                SoundManager.Inst.Play(Enumerations.SoundType.Whistle);
        }

        public void HandleBallHitByPlayer(PlayerEntity player, BallEntity ball)
        {
            // A ball too far sideways from the player's centre is not kicked, and any active hold
            // on it ends.
            float xDiff = ball.Position.x - player.PositionXCentered;
            if (Mathf.Abs(xDiff) > GSettings.Inst.KickDiffX)
            {
                ball.ReleaseBallDirection();
                return;
            }

            // k flips the z axis for Team2, so a positive zDiff always means the ball is on the
            // attacking side of the rod. Balls more than KickDistance behind the rod are ignored.
            float k = (player.Rod.Team == Enumerations.PlayersTeam.Team1) ? 1f : -1f;
            float zDiff = k * (ball.Position.z - player.Rod.Position.z);  //! разница в Z.
            if (zDiff < -GSettings.Inst.KickDistance)
            {
                ball.ReleaseBallDirection();
                return;
            }

            bool isSideKick;
            Vector3 ballMoveDirectionTargetPt = getOptimalKickTargetPoint(player, ball, out isSideKick);
            Vector3 ballMoveDirection = (ballMoveDirectionTargetPt - ball.Position).normalized;
            // A target that coincides with the ball gives no direction, so nothing is applied.
            if (ballMoveDirection == Vector3.zero)
            {
                ball.ReleaseBallDirection();
                return;
            }

            // Side kicks get a speed bonus between 1.2 and 1.35, chosen by the rod movement factor
            // clamped to [0,1]. For example, 0.5 gives 1.275.
            float koeff = isSideKick ? Mathf.Lerp(1.2f, 1.35f, GParams.CurrentRodsMovementForceKoeff) : 1f;
            Vector3 velocity = ballMoveDirection * player.Rod.RotationVelocity * koeff;
            // Speed comes from the rod's rotation velocity, and Update holds this velocity for 500
            // ms.
            ball.SetHoldBallDirection(velocity);
        }

        private void checkBallOutOfSpace(BallEntity ball)
        {
            // Escaping balls are placed 1.5 ball radii inside the wall they crossed, and their
            // speed is cut to 10%.
            float ballCollisionContactSpace = 1.5f * GSettings.Inst.BallRadius;
            float ballReducingFactor = 0.1f;

            if (ball.Position.x < -GSettings.Inst.TableInternalX_Half)
            {
                ball.Rigidbody.position = new Vector3(-GSettings.Inst.TableInternalX_Half + ballCollisionContactSpace, ball.Position.y, ball.Position.z);
                ball.Rigidbody.velocity *= ballReducingFactor;
            }
            else if (ball.Position.x > GSettings.Inst.TableInternalX_Half)
            {
                ball.Rigidbody.position = new Vector3(GSettings.Inst.TableInternalX_Half - ballCollisionContactSpace, ball.Position.y, ball.Position.z);
                ball.Rigidbody.velocity *= ballReducingFactor;
            }

            // Outside the gate width the end walls are at ±TableInternalZ_Half. Inside the gate
            // width the ball may go TableGateZ further, into the goal pocket.
            if ((ball.Position.x > GSettings.Inst.TableGateX_Half) || (ball.Position.x < -GSettings.Inst.TableGateX_Half))
            {
                if (ball.Position.z < -GSettings.Inst.TableInternalZ_Half)
                {
                    ball.Rigidbody.position = new Vector3(ball.Position.x, ball.Position.y, -GSettings.Inst.TableInternalZ_Half + ballCollisionContactSpace);
                    ball.Rigidbody.velocity *= ballReducingFactor;
                }
                else if (ball.Position.z > GSettings.Inst.TableInternalZ_Half)
                {
                    ball.Rigidbody.position = new Vector3(ball.Position.x, ball.Position.y, GSettings.Inst.TableInternalZ_Half - ballCollisionContactSpace);
                    ball.Rigidbody.velocity *= ballReducingFactor;
                }
            }
            else
            {
                float z = GSettings.Inst.TableInternalZ_Half + GSettings.Inst.TableGateZ;
                if (ball.Position.z < -z)
                {
                    ball.Rigidbody.position = new Vector3(ball.Position.x, ball.Position.y, -z + ballCollisionContactSpace);
                    ball.Rigidbody.velocity *= ballReducingFactor;
                }
                else if (ball.Position.z > z)
                {
                    ball.Rigidbody.position = new Vector3(ball.Position.x, ball.Position.y, z - ballCollisionContactSpace);
                    ball.Rigidbody.velocity *= ballReducingFactor;
                }
            }

            // A ball that fell below the table is lifted back to resting height at the same x and
            // z, and its velocity is left as it is.
            if (ball.Position.y < -2f)
            {
                ball.Rigidbody.position = new Vector3(ball.Position.x, GSettings.Inst.BallRadius, ball.Position.z);
            }
        }

        /// <summary>
        /// Set once in the constructor from the table size.
        /// </summary>
        private float _deadZoneX, _deadZoneZ;
        private bool applyForceInDeadZone(BallEntity ball)
        {
            bool inDeadZone = false;

            // The four tests cover the four corners, each within 1 unit of both a side wall and an
            // end wall.
            if ((ball.Position.x < -_deadZoneX) && (ball.Position.z > _deadZoneZ))
                inDeadZone = true;
            else if ((ball.Position.x > _deadZoneX) && (ball.Position.z > _deadZoneZ))
                inDeadZone = true;
            else if ((ball.Position.x < -_deadZoneX) && (ball.Position.z < -_deadZoneZ))
                inDeadZone = true;
            else if ((ball.Position.x > _deadZoneX) && (ball.Position.z < -_deadZoneZ))
                inDeadZone = true;

            if (inDeadZone)
            {
                // Adds a unit acceleration toward the table centre in the x-z plane. For example,
                // a ball in the -x, +z corner is pushed along +x and -z.
                Vector3 direction = new Vector3(-ball.Position.x, 0f, -ball.Position.z);
                ball.Rigidbody.AddForce(direction.normalized, ForceMode.Acceleration);
            }

            return inDeadZone;
        }

        private Vector3 getOptimalKickTargetPoint(PlayerEntity player, BallEntity ball, out bool outIsSideKick)
        {
            outIsSideKick = false;

            // Forward rods aim at the goal line: z = +TableInternalZ_Half for Team1 and the
            // negative for Team2. Other rods aim at the z of the first enemy rod ahead.
            if (player.Rod.Type == Enumerations.RodType.Forward)
            {
                float x;
                // When tilted, Team1 forwards use the side-kick target and the speed bonus. Team2
                // always uses gap finding.
                if ((GameManager.Inst.TiltMode != Enumerations.TiltMode.None) && (player.Rod.Team == Enumerations.PlayersTeam.Team1))
                {
                    x = getOptimalKickTargetPointX_GateSide(ball);
                    outIsSideKick = true;
                }
                else
                {
                    x = getOptimalKickTargetPointX_Gate(player.Rod, ball);
                }
                float z = (player.Rod.Team == Enumerations.PlayersTeam.Team1) ? GSettings.Inst.TableInternalZ_Half : -GSettings.Inst.TableInternalZ_Half;
                return new Vector3(x, ball.Position.y, z);
            }
            else
            {
                RodEntity enemyRod = player.Rod.NextEnemiesRods[0];
                if (enemyRod.Players.Length < 2)
                    throw new InvalidOperationException("First enemy Rod should contain more than 1 Player");

                // The player order is reversed for one team, so the loop below walks the players
                // from the -x side to the +x side of the table.
                PlayerEntity[] enemyPlayers = (enemyRod.Team == Enumerations.PlayersTeam.Team1) ? enemyRod.Players : enemyRod.PlayersReversed;
                float? targetXPt = null;

                for (int i = 0; i < enemyPlayers.Length; i++)
                {
                    PlayerEntity enemyPlayer = enemyPlayers[i];
                    // Finds the first enemy player to the right of the ball and aims at the
                    // opening on that player's left.
                    if (ball.Position.x < enemyPlayer.PositionXCentered)
                    {
                        float v = -GSettings.Inst.TableInternalX_Half;
                        if (i == 0)
                        {
                            // For the leftmost player, the target is the left wall, but only when
                            // there is more than HitWallSpace between the player and that wall.
                            // Otherwise the search moves to the next player.
                            float d = Math.Abs(enemyPlayer.PositionXCentered - v);
                            if (d > GSettings.Inst.HitWallSpace)
                                targetXPt = v;
                            else
                                continue;
                        }
                        else
                        {
                            PlayerEntity prevEnemyPlayer = enemyPlayers[i - 1];
                            targetXPt = getOptimalKickTargetPointCommonCase(enemyRod, enemyPlayer, prevEnemyPlayer);
                        }
                        break;
                    }
                }

                // No target yet means the ball is right of every player, or only the skipped first
                // player was right of it. The right wall is then used in the same way, with the
                // last two players as the fallback pair.
                if (!targetXPt.HasValue)
                {
                    PlayerEntity enemyPlayer = enemyPlayers[enemyPlayers.Length - 1];
                    float v = GSettings.Inst.TableInternalX_Half;
                    float d = Math.Abs(enemyPlayer.PositionXCentered - v);
                    if (d > GSettings.Inst.HitWallSpace)
                        targetXPt = v;
                    else
                    {
                        PlayerEntity prevEnemyPlayer = enemyPlayers[enemyPlayers.Length - 2];
                        targetXPt = getOptimalKickTargetPointCommonCase(enemyRod, enemyPlayer, prevEnemyPlayer);
                    }
                }

                return new Vector3(targetXPt.Value, ball.Position.y, enemyRod.Position.z);
            }
        }
        private float getOptimalKickTargetPointCommonCase(RodEntity enemyRod, PlayerEntity enemyPlayer, PlayerEntity enemyPrevPlayer)
        {
            // d1 is the distance from the rod's x to -Limit, plus the player half-width and ball
            // radius. For example, Limit 3, rod x 1, half-width plus radius 1 and half spacing 6
            // give d2 = 5, so the target is 5 left of enemyPlayer.
            float d1 = Math.Abs(-enemyRod.Limit - enemyRod.Position.x);
            float d2 = d1 + GSettings.Inst.PlayerSizeX_Half_Plus_BallRadius;
            if (d2 <= enemyRod.SpaceBetweenPlayers_Half)
                return enemyPlayer.PositionXCentered - d2;

            float d3 = Math.Abs(enemyRod.Limit - enemyRod.Position.x);
            float d4 = d3 + GSettings.Inst.PlayerSizeX_Half_Plus_BallRadius;
            // Mirrors the first test toward +Limit, measured from the previous player. If neither
            // fits inside half the spacing, the target is the midpoint between the two players.
            if (d4 <= enemyRod.SpaceBetweenPlayers_Half)
                return enemyPrevPlayer.PositionXCentered + d4;

            return (enemyPlayer.PositionXCentered + enemyPrevPlayer.PositionXCentered) / 2f;
        }

        private float getOptimalKickTargetPointX_Gate(RodEntity rod, BallEntity ball)
        {
            // Each enemy player on every rod ahead becomes a segment as wide as the player, lying
            // on its rod's z line.
            List<Vector3[]> groupOfLines = new List<Vector3[]>();
            for (int i = 0; i < rod.NextEnemiesRods.Length; i++)
            {
                RodEntity enemyRod = rod.NextEnemiesRods[i];
                for (int j = 0; j < enemyRod.Players.Length; j++)
                {
                    float playerX = enemyRod.Players[j].PositionXCentered;
                    groupOfLines.Add(new Vector3[] 
                    {
                        new Vector3(playerX - GSettings.Inst.PlayerSizeX_Half, 0f, enemyRod.Position.z),
                        new Vector3(playerX + GSettings.Inst.PlayerSizeX_Half, 0f, enemyRod.Position.z)
                    });
                }
            }

            // The usable gate is narrowed by 1.5 ball radii on each side so the ball fits.
            float gateMaxPtX = GSettings.Inst.TableGateX_Half - 1.5f * GSettings.Inst.BallRadius;
            Vector3 ballPositionWithNoY = new Vector3(ball.Position.x, 0f, ball.Position.z);

            List<double[]> targetXPts = new List<double[]>();
            List<double[]> targetXPtsInGate = new List<double[]>();
            for (int i = 0; i < groupOfLines.Count; i++)
            {
                Vector3 sourcePt1 = groupOfLines[i][0];
                Vector3 sourcePt2 = groupOfLines[i][1];

                // Each segment end is projected from the ball onto the goal line, forming a
                // "shadow" of that player. Segments with an end that does not reach the goal plane
                // are dropped.
                double? destPt1X = getOptimalKickTargetPoint_GateCalcTargetX(sourcePt1, ballPositionWithNoY, rod.Team);
                double? destPt2X = getOptimalKickTargetPoint_GateCalcTargetX(sourcePt2, ballPositionWithNoY, rod.Team);
                if (!destPt1X.HasValue || !destPt2X.HasValue)
                    continue;

                targetXPts.Add(new double[] { destPt1X.Value, destPt2X.Value });

                // A shadow counts as in the gate when either end lies strictly inside the usable
                // gate.
                if ((destPt1X.Value > -gateMaxPtX && destPt1X.Value < gateMaxPtX) || 
                    (destPt2X.Value > -gateMaxPtX && destPt2X.Value < gateMaxPtX))
                {
                    targetXPtsInGate.Add(new double[] { destPt1X.Value, destPt2X.Value });
                }
            }

            targetXPts.Sort((d1, d2) => d1[0].CompareTo(d2[0]));
            targetXPtsInGate.Sort((d1, d2) => d1[0].CompareTo(d2[0]));

            double maxGap = 0d;
            double centralPt = 0d;
            // Looks for the widest gap between neighboring shadows whose middle is inside the
            // gate; overlapping shadows give no gap. A gap starts where every shadow before it
            // ends, so one shadow lying inside a wider one opens none.
            double coveredToX = double.MinValue;
            for (int i = 1; i < targetXPts.Count; i++)
            {
                coveredToX = Math.Max(coveredToX, targetXPts[i - 1][1]);
                double x1 = coveredToX;
                double x2 = targetXPts[i][0];

                if (x1 >= x2)
                    continue;

                double tmpGap = Math.Abs(x2 - x1);
                double tmpCentralPt = (x2 + x1) / 2;

                if ((tmpCentralPt < -gateMaxPtX) || (tmpCentralPt > gateMaxPtX))
                    continue;

                if (tmpGap > maxGap)
                {
                    maxGap = tmpGap;
                    centralPt = tmpCentralPt;
                }
            }

            // The gaps between the outermost in-gate shadows and the gate edges also compete. A
            // winning edge gap aims at the edge itself, not at the middle of the gap. For example,
            // with gate edges ±5 and a single shadow [-1, 2], the left gap 4 beats 0, so the
            // result is -5.
            if (targetXPtsInGate.Count > 0)
            {
                double minX = targetXPtsInGate[0][0];
                double maxX = targetXPtsInGate.Max(v => v[1]);

                double leftGapToBorder = Math.Abs(-gateMaxPtX - minX);
                double rightGapToBorder = Math.Abs(gateMaxPtX - maxX);

                if ((minX > -gateMaxPtX) && (leftGapToBorder > maxGap))
                {
                    maxGap = leftGapToBorder;
                    centralPt = -gateMaxPtX;
                }
                if ((maxX < gateMaxPtX) && (rightGapToBorder > maxGap))
                {
                    maxGap = rightGapToBorder;
                    centralPt = gateMaxPtX;
                }
            }
            else
            {
                // With no shadow in the gate, it aims midway between the nearest shadow start
                // right of 0 and the nearest shadow end left of 0, clamped to the usable gate.
                float minGlobalX = -gateMaxPtX;
                float maxGlobalX = gateMaxPtX;
                for (int i = 0; i < targetXPts.Count; i++)
                {
                    float xPt1 = (float)targetXPts[i][0];
                    float xPt2 = (float)targetXPts[i][1];

                    if ((xPt1 > 0f) && (xPt1 < maxGlobalX))
                        maxGlobalX = xPt1;
                    if ((xPt2 < 0f) && (xPt2 > minGlobalX))
                        minGlobalX = xPt2;
                }

                float xCentralPt = (minGlobalX + maxGlobalX) / 2f;
                centralPt = Mathf.Clamp(xCentralPt, -gateMaxPtX, gateMaxPtX);
            }

            return (float)centralPt;
        }
        private double? getOptimalKickTargetPoint_GateCalcTargetX(Vector3 sourcePt, Vector3 ballPos, Enumerations.PlayersTeam rodTeam)
        {
            Vector3 direction = (sourcePt - ballPos).normalized;
            if (direction == Vector3.zero)
                return null;

            // A Team1 rod shoots at the Team2 goal plane, and the reverse. Plane.Raycast returns
            // false for a ray parallel to the plane or one pointing away, which gives null.
            Plane gatePlane = (rodTeam == Enumerations.PlayersTeam.Team1) ? GSettings.Inst.TableGateVerticalPlaneTeam2 : GSettings.Inst.TableGateVerticalPlaneTeam1;
            Ray ray = new Ray(ballPos, direction);
            float distance;
            if (!gatePlane.Raycast(ray, out distance))
                return null;

            float gateZ = (rodTeam == Enumerations.PlayersTeam.Team1) ? GSettings.Inst.TableInternalZ_Half : -GSettings.Inst.TableInternalZ_Half;
            // a / distance is the cosine of the angle between the ray and the z axis, so
            // sin(acos(a / distance)) is the sideways fraction of the ray. For example, a ball at
            // x 0 with the goal 10 away and direction (3,0,4)/5 gives distance 12.5, cosine 0.8,
            // fraction 0.6 and x = 7.5.
            float a = Math.Abs(ballPos.z - gateZ);
            float sin = a / distance;
            double alphaAngleRadians = Math.Acos(sin);
            double diffX = Math.Sin(alphaAngleRadians);

            double x = distance * diffX;
            return ballPos.x + Math.Sign(direction.x) * x;
        }

        private float getOptimalKickTargetPointX_GateSide(BallEntity ball)
        {
            if (GameManager.Inst.TiltMode == Enumerations.TiltMode.Left)
            {
                // Left tilt aims past the -x side. For a half-width of 10, width 20 and TableGateX
                // 4, a ball at x = -10 gives t = 0, gatePointX 15 and target -15. A ball at x = 10
                // gives t = 1, gatePointX 8 and target -28.
                float ballDiffX = Mathf.Abs(-GSettings.Inst.TableInternalX_Half - ball.Position.x);
                float tFactorX = Mathf.Clamp01(ballDiffX / GSettings.Inst.TableInternalX);
                float gatePointX = Mathf.Lerp(GSettings.Inst.TableInternalX_Half + 1.25f * GSettings.Inst.TableGateX, GSettings.Inst.TableInternalX_Half - 0.5f * GSettings.Inst.TableGateX, tFactorX);
                float targetPointX = -gatePointX - ballDiffX;
                return targetPointX;
            }
            else if (GameManager.Inst.TiltMode == Enumerations.TiltMode.Right)
            {
                // Right tilt mirrors the left case toward +x, measuring the ball's distance from
                // the +x wall.
                float ballDiffX = Mathf.Abs(GSettings.Inst.TableInternalX_Half - ball.Position.x);
                float tFactorX = Mathf.Clamp01(ballDiffX / GSettings.Inst.TableInternalX);
                float gatePointX = Mathf.Lerp(GSettings.Inst.TableInternalX_Half + 1.25f * GSettings.Inst.TableGateX, GSettings.Inst.TableInternalX_Half - 0.5f * GSettings.Inst.TableGateX, tFactorX);
                float targetPointX = gatePointX + ballDiffX;
                return targetPointX;
            }
            else
            {
                return 0f;
            }
        }
    }
}
