/*
 * Builds the eight rods once, from joints and player objects held in GameObjectsCache, and keeps
 * them both per team and in one combined array. All of this runs in the private constructor, so
 * GameObjectsCache must already hold its joints, players and walls the first time Inst is read.
 * The other methods then look up players and rods in these fixed collections or change every rod
 * at once.
 */
using System;
using System.Linq;
using Assets.Scripts.Entities;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class RodsManager
    {
        private static RodsManager _inst;

        public static RodsManager Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new RodsManager();
                }

                return _inst;
            }
        }

        public RodEntities RodsTeam1 { get; private set; }

        public RodEntities RodsTeam2 { get; private set; }

        public RodEntity[] AllRods { get; private set; }

        private RodsManager()
        {
            initialize();
        }

        /// <summary>
        /// Searches team 1 first, then team 2. A rigidbody that belongs to neither team throws
        /// instead of returning null.
        /// </summary>
        public PlayerEntity GetPlayerByRigidBody(Rigidbody rigidbody)
        {
            var player = RodsTeam1.GetPlayerByRigidBody(rigidbody);
            if (player != null)
            {
                return player;
            }

            player = RodsTeam2.GetPlayerByRigidBody(rigidbody);
            if (player != null)
            {
                return player;
            }

            throw new InvalidOperationException("Can't get 'PlayerEntity' for 'RigidBody'");
        }

        /// <summary>
        /// Scans all rods by absolute z distance. The first rod sets the starting minimum, and ties
        /// keep the earlier rod in AllRods. Example: rods at z -3, 2 and 5 with z = 0 give
        /// distances 3, 2 and 5, so the rod at 2 wins.
        /// </summary>
        public RodEntity GetNearestRodByZ(float z)
        {
            RodEntity nearestRod = null;
            float minValue = 0f;
            for (int i = 0; i < AllRods.Length; i++)
            {
                var rod = AllRods[i];
                var distance = Mathf.Abs(rod.Position.z - z);
                if (i == 0 || distance < minValue)
                {
                    nearestRod = rod;
                    minValue = distance;
                }
            }

            return nearestRod;
        }

        public void ResetRodsSpeeds()
        {
            RodsTeam1.ResetRodsSpeeds();
            RodsTeam2.ResetRodsSpeeds();
        }

        public void ResetInitialLinearLimits()
        {
            for (int i = 0; i < AllRods.Length; i++)
            {
                AllRods[i].Joint.linearLimit = AllRods[i].InitialLinearLimit;
            }
        }

        /// <summary>
        /// Widens every joint limit to 11 and makes the movement force infinite before moving each
        /// rod. ResetInitialLinearLimits restores only the limits, not MovementForce.
        /// </summary>
        public void MoveRodsWithExtendedLimit(float linearPosition)
        {
            var linearLimit = new SoftJointLimit { limit = 11f };

            for (int i = 0; i < AllRods.Length; i++)
            {
                AllRods[i].MovementForce = Mathf.Infinity;
                AllRods[i].Joint.linearLimit = linearLimit;
                AllRods[i].SetLinearPosition(linearPosition);
            }
        }

        private void initialize()
        {
            // Cache indices 0 to 7 are split between the teams. Each rod's RodType is its position
            // i in its team's list, not its cache index.
            int[] team1Indices = new[] { 0, 1, 3, 5 };
            int[] team2Indices = new[] { 7, 6, 4, 2 };
            var rods1 = new RodEntity[team1Indices.Length];
            var rods2 = new RodEntity[team2Indices.Length];

            for (int i = 0; i < rods1.Length; i++)
            {
                var realIndex = team1Indices[i];
                var joint = GameObjectsCache.Inst.RodJoints[realIndex];
                var players = GameObjectsCache.Inst.Players[realIndex].Select(v => new PlayerEntity(v)).ToArray();
                rods1[i] = new RodEntity(joint, players, PlayersTeam.Team1, (RodType)i);
            }
            for (int i = 0; i < rods2.Length; i++)
            {
                var realIndex = team2Indices[i];
                var joint = GameObjectsCache.Inst.RodJoints[realIndex];
                var players = GameObjectsCache.Inst.Players[realIndex].Select(v => new PlayerEntity(v)).ToArray();
                rods2[i] = new RodEntity(joint, players, PlayersTeam.Team2, (RodType)i);
            }

            // Each team 1 rod gets the team 2 rods with a higher cache index, lowest first. For
            // example, rods1[2] (index 3) gets indices 4, 6 and 7.
            rods1[0].InitializeNextEnemiesRods(new[] { rods2[3], rods2[2], rods2[1], rods2[0] });
            rods1[1].InitializeNextEnemiesRods(new[] { rods2[3], rods2[2], rods2[1], rods2[0] });
            rods1[2].InitializeNextEnemiesRods(new[] { rods2[2], rods2[1], rods2[0] });
            rods1[3].InitializeNextEnemiesRods(new[] { rods2[1], rods2[0] });

            // This mirrors the team 1 setup: each team 2 rod gets the team 1 rods with a lower
            // cache index, highest first. For example, rods2[3] (index 2) gets indices 1 and 0.
            rods2[0].InitializeNextEnemiesRods(new[] { rods1[3], rods1[2], rods1[1], rods1[0] });
            rods2[1].InitializeNextEnemiesRods(new[] { rods1[3], rods1[2], rods1[1], rods1[0] });
            rods2[2].InitializeNextEnemiesRods(new[] { rods1[2], rods1[1], rods1[0] });
            rods2[3].InitializeNextEnemiesRods(new[] { rods1[1], rods1[0] });

            RodsTeam1 = new RodEntities(rods1[0], rods1[1], rods1[2], rods1[3], PlayersTeam.Team1);
            RodsTeam2 = new RodEntities(rods2[0], rods2[1], rods2[2], rods2[3], PlayersTeam.Team2);
            // Ordered by cache index 0 to 7, which interleaves the teams, so AllRods[k] uses
            // RodJoints[k].
            AllRods = new[] { rods1[0], rods1[1], rods2[3], rods1[2], rods2[2], rods1[3], rods2[1], rods2[0] };

            for (int team = 0; team < GameObjectsCache.Inst.Players.Length; team++)
            {
                for (int row = 0; row < GameObjectsCache.Inst.Players[team].Length; row++)
                {
                    var player = GameObjectsCache.Inst.Players[team][row];

                    Physics.IgnoreCollision(player.collider, GameObjectsCache.Inst.LeftWall.collider);
                    Physics.IgnoreCollision(player.collider, GameObjectsCache.Inst.RightWall.collider);
                }
            }

            // Leaves every rod at linear position 1 with the widened limit until
            // ResetInitialLinearLimits is called.
            MoveRodsWithExtendedLimit(1f);
        }
    }
}
