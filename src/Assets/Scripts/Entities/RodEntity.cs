using Assets.Scripts.Entries;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.MonoBehaviours;
using Assets.Scripts.Players;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    /// <summary>
    /// Player rod entity.
    /// </summary>
    public class RodEntity
    {
        #region Fields

        private JointDrive _positionJointDrive;
        private JointDrive _velocityJointDrive;

        #endregion
        
        #region Constructor

        /// <summary>
        /// Initializes new instance of PlayerRod class.
        /// </summary>
        /// <param name="joint">The configurable joint.</param>
        /// <param name="players">The players.</param>
        /// <param name="team">The team.</param>
        /// <param name="type">The player rod type.</param>
        public RodEntity(ConfigurableJoint joint, PlayerEntity[] players, PlayersTeam team, RodType type)
        {
            // Players may be empty but not null.
            if (joint == null)
            {
                throw new ArgumentNullException("joint");
            }

            if (players == null)
            {
                throw new ArgumentNullException("players");
            }

            Joint = joint;
            Players = players;
            // This is a LINQ copy, so the caller's array keeps its order.
            PlayersReversed = players.Reverse().ToArray();
            Team = team;
            Type = type;
            
            // The rod is assigned before SpaceBetweenPlayers below, because PositionXCentered
            // reads Rod.Team.
            foreach (var player in this.Players)
            {
                player.InitializeRod(this);
            }

            // The limit is captured before anything can change it, so it can be restored later.
            InitialLinearLimit = Joint.linearLimit;

            // The planes are fixed at the rod's position at construction and do not follow it.
            // Reading GSettings.Inst here also creates the settings if they do not exist yet.
            Plane = new Plane(Vector3.forward, this.Position);
            PlanePlusZ = new Plane(Vector3.forward, this.Position + Vector3.forward * GSettings.Inst.KickDistance);
            PlaneMinusZ = new Plane(Vector3.forward, this.Position - Vector3.forward * GSettings.Inst.KickDistance);

            // Both drives copy the joint's current spring, damper and force, so switching modes
            // keeps the tuning.
            _positionJointDrive = new JointDrive
            {
                mode = JointDriveMode.Position,
                positionSpring = Joint.angularYZDrive.positionSpring,
                positionDamper = Joint.angularYZDrive.positionDamper,
                maximumForce = Joint.angularYZDrive.maximumForce
            };
            _velocityJointDrive = new JointDrive
            {
                mode = JointDriveMode.Velocity,
                positionSpring = Joint.angularYZDrive.positionSpring,
                positionDamper = Joint.angularYZDrive.positionDamper,
                maximumForce = Joint.angularYZDrive.maximumForce
            };

            // Only the first two players are measured, so even spacing is assumed. A one-player
            // rod leaves both values at 0. Example: centered x 1.0 and 0.4 give 0.6 and a half of
            // 0.3.
            if (this.Players.Length > 1)
            {
                this.SpaceBetweenPlayers = Mathf.Abs(this.Players[0].PositionXCentered - this.Players[1].PositionXCentered);
                this.SpaceBetweenPlayers_Half = this.SpaceBetweenPlayers / 2;
            }
        }

        #endregion

        #region Public Properties


        //=====================
        // Joint
        //=====================
        /// <summary>
        /// Rod configurable joint.
        /// </summary>
        public ConfigurableJoint Joint { get; private set; }
        
        //=====================
        // Player
        //=====================
        /// <summary>
        /// Collection of players.
        /// </summary>
        public PlayerEntity[] Players { get; private set; }

        //=====================
        // PlayersReversed
        //=====================
        /// <summary>
        /// Collection of players reversed.
        /// </summary>
        public PlayerEntity[] PlayersReversed { get; private set; }
        
        //=====================
        // Team
        //=====================
        /// <summary>
        /// Player rod team.
        /// </summary>
        public PlayersTeam Team { get; private set; }
        
        //=====================
        // Type
        //=====================
        /// <summary>
        /// Player rod type.
        /// </summary>
        public RodType Type { get; private set; }

        //=====================
        // NextEnemiesRods
        //=====================
        /// <summary>
        /// Next enemies rods.
        /// </summary>
        public RodEntity[] NextEnemiesRods { get; private set; }

        //=====================
        // Position
        //=====================
        /// <summary>
        /// Rod position.
        /// </summary>
        public Vector3 Position
        {
            get
            {
                // This is the body the joint is attached to.
                return this.Joint.rigidbody.position;
            }
        }
        
        //=====================
        // Limit
        //=====================
        /// <summary>
        /// Rod limit.
        /// </summary>
        public float Limit
        {
            get
            {
                // This is the current limit, which can differ from InitialLinearLimit.
                return this.Joint.linearLimit.limit;
            }
        }

        /// <summary>
        /// Holds the last value given to SetLinearPosition, unclamped.
        /// </summary>
        public float LastSetLinearPosition { get; private set; }
        
        //=====================
        // RodSpeedSettings
        //=====================
        /// <summary>
        /// Rod speed settings.
        /// </summary>
        public RodSpeedSettingsEntry RodSpeedSettings { get; private set; }

        //=====================
        // MovementForce
        //=====================
        /// <summary>
        /// Movement force of the rod.
        /// </summary>
        public float MovementForce
        {
            get
            {
                return this.Joint.yDrive.maximumForce;
            }

            set
            {
                // A Team1 rod not under AI gets a fixed force of 30 for any finite value. Infinity
                // always passes through.
                float newValue = Team == PlayersTeam.Team1 && !GParams.IsTeam1AIMode && value != float.PositiveInfinity ? 30 : value;
                // A write is skipped when the value is unchanged.
                if (this.Joint.yDrive.maximumForce == newValue)
                {
                    return;
                }

                // JointDrive is a struct, so the whole drive must be reassigned for the joint to
                // see the change.
                this.Joint.yDrive = new JointDrive
                {
                    mode = this.Joint.yDrive.mode,
                    positionSpring = this.Joint.yDrive.positionSpring,
                    positionDamper = this.Joint.yDrive.positionDamper,
                    maximumForce = newValue
                };
            }
        }

        //=====================
        // RotationVelocity
        //=====================
        /// <summary>
        /// Rotation velocity.
        /// </summary>
        public float RotationVelocity { get; private set; }

        //=====================
        // IsHumanPlayer
        //=====================
        /// <summary>
        /// Gets true if this rod belongs to human player.
        /// </summary>
        public bool IsHumanPlayer
        {
            get
            {
                // This must match the isHumanPlayer test in RodSpeedSettingsEntries.
                return (this.Team == PlayersTeam.Team1 && MainUpdaterBehaviour.PlayersTeam1 is HumanPlayer) ||
                        (this.Team == PlayersTeam.Team2 && MainUpdaterBehaviour.PlayersTeam2 is HumanPlayer);
            }
        }

        //=====================
        // Plane
        //=====================
        /// <summary>
        /// Plane in the rod center aligned to UP.
        /// </summary>
        public Plane Plane { get; private set; }

        //=====================
        // PlanePlusZ
        //=====================
        /// <summary>
        /// Plane in the rod center aligned to UP with offsetted z-position to the end of the table.
        /// </summary>
        public Plane PlanePlusZ { get; private set; }

        //=====================
        // PlaneMinusZ
        //=====================
        /// <summary>
        /// Plane in the rod center aligned to UP with offsetted z-position to the start of the table.
        /// </summary>
        public Plane PlaneMinusZ { get; private set; }

        //=====================
        // SpaceBetweenPlayers
        //=====================
        /// <summary>
        /// Space between first and second player in this rod.
        /// </summary>
        public float SpaceBetweenPlayers { get; private set; }

        //=====================
        // SpaceBetweenPlayers_Half
        //=====================
        /// <summary>
        /// SpaceBetweenPlayers / 2.
        /// </summary>
        public float SpaceBetweenPlayers_Half { get; private set; }

        //=====================
        // InitialLinearLimit
        //=====================
        /// <summary>
        /// Initial rod movement limit.
        /// </summary>
        public SoftJointLimit InitialLinearLimit { get; private set; }

        //=====================
        // VerticalAngle
        //=====================
        /// <summary>
        /// Vertical Angle
        /// </summary>
        public float VerticalAngle
        {
            get { return 30; }
        }

        //=====================
        // HorizontalAngle
        //=====================
        /// <summary>
        /// HorizontalAngle
        /// </summary>
        public float HorizontalAngle
        {
            get { return 90; }
        }

        #endregion

        #region Public Methods

        //==========================
        // InitializeNextEnemiesRods
        //==========================
        /// <summary>
        /// Initializes Next Enemies Rods array.
        /// </summary>
        /// <param name="nextEnemiesRods"></param>
        internal void InitializeNextEnemiesRods(RodEntity[] nextEnemiesRods)
        {
            // Stays null until this is called.
            this.NextEnemiesRods = nextEnemiesRods;
        }

        //==================
        // GetPlayerByRigidBody
        //==================
        /// <summary>
        /// Gets Player with the given RigidBody.
        /// </summary>
        /// <param name="rigidbody">The RigidBody.</param>
        /// <returns>PlayerEntity with the given RigidBody or null if it is not found.</returns>
        public PlayerEntity GetPlayerByRigidBody(Rigidbody rigidbody)
        {
            // Linear scan. The result is null when nothing matches.
            for (int i = 0; i < this.Players.Length; i++)
            {
                PlayerEntity player = this.Players[i];
                if (player.Rigidbody == rigidbody)
                {
                    return player;
                }
            }

            return null;
        }

        //==================
        // SetRodSpeeds
        //==================
        /// <summary>
        /// Sets new rod speeds.
        /// </summary>
        /// <param name="rodSpeedSettingsEntry">The speed settings.</param>
        public void SetRodSpeeds(RodSpeedSettingsEntry rodSpeedSettingsEntry)
        {
            if (rodSpeedSettingsEntry == null)
            {
                throw new ArgumentNullException("rodSpeedSettingsEntry");
            }

            // Settings are stored first. MovementForce then goes through its setter, so the Team1
            // override applies.
            this.RodSpeedSettings = rodSpeedSettingsEntry;
            this.MovementForce = rodSpeedSettingsEntry.MovementForce;
            // Only stored; no joint drive is changed here.
            this.RotationVelocity = rodSpeedSettingsEntry.RotationVelocity;
        }
        
        //==========================
        // SetRotationPositionMode
        //==========================
        /// <summary>
        /// Sets rotation position mode.
        /// </summary>
        /// <param name="anglePosition">Angle position.</param>
        public void SetRotationPositionMode(float anglePosition)
        {
            // The drive is swapped before the target is set, so the target rotation is read in
            // position mode. The angle is in degrees about the joint's y axis.
            Joint.angularYZDrive = _positionJointDrive;
            Joint.targetRotation = Quaternion.AngleAxis(anglePosition, Vector3.up);
        }

        //==========================
        // SetRotationVelocityMode
        //==========================
        /// <summary>
        /// Sets rotation velocity mode.
        /// </summary>
        public void SetRotationVelocityMode()
        {
            Joint.angularYZDrive = _velocityJointDrive;
            // The target angular velocity is the constant 7 about y.
            Joint.targetAngularVelocity = new Vector3(0, 7, 0);
        }

        //==========================
        // SetLinearPosition
        //==========================
        /// <summary>
        /// Sets rod position along the x-axis.
        /// </summary>
        /// <param name="position">Position from 0 to 1.</param>
        public void SetLinearPosition(float position)
        {
            // Not clamped. Example: a limit of 2 and a position of 0.5 give a target y of 1.
            this.LastSetLinearPosition = position;
            this.Joint.targetPosition = new Vector3(0, this.Joint.linearLimit.limit * position, 0);
        }

        #endregion
    }
}
