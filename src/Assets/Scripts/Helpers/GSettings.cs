using UnityEngine;
using Assets.Scripts.Entries;
using Assets.Scripts.Managers.AdvertisementManagers;

namespace Assets.Scripts.Helpers
{
    /// <summary>
    /// Game settings.
    /// </summary>
    public class GSettings
    {
        #region Constants

        //=========================
        // ARCADE_MODE_COLS
        //=========================
        /// <summary>
        /// Arcade mode menu cols.
        /// </summary>
        public const int ARCADE_MODE_MENU_COLS = 5;

        //=========================
        // ARCADE_MODE_ROWS
        //=========================
        /// <summary>
        /// Arcade mode menu rows.
        /// </summary>
        public const int ARCADE_MODE_MENU_ROWS = 10;

        //=========================
        // ARCADE_MODE_LEVELS
        //=========================
        /// <summary>
        /// Arcade mode levels.
        /// </summary>
        public const int ARCADE_MODE_LEVELS = 50;

        #endregion

        #region Private Fields

        // Singleton instance.
        private static GSettings _inst;

        /// <summary>
        /// Plain poses are used while AdFree, and the Ad poses in every other advertisement state.
        /// </summary>
        private PositionRotationEntry _cameraTop;
        private PositionRotationEntry _cameraBottom;
        private PositionRotationEntry _cameraTopAd;
        private PositionRotationEntry _cameraBottomAd;

        #endregion

        #region Private Constructor

        /// <summary>
        /// Private constructor.
        /// </summary>
        private GSettings()
        {
            // Reads scene objects through GameObjectsCache, so the first Inst access needs the
            // table loaded.
            initialize();
        }

        #endregion

        #region Public Properties

        //=====================
        // Inst
        //=====================
        /// <summary>
        /// Singleton object.
        /// </summary>
        public static GSettings Inst
        {
            get
            {
                // Create instance if it is not created yet.
                if (_inst == null)
                {
                    // Creating the instance also sets the static rotation deviations, which read 0
                    // until then.
                    _inst = new GSettings();
                }

                // Return instance.
                return _inst;
            }
        }

        /// <summary>
        /// Internal x size of the play field.
        /// </summary>
        public float TableInternalX { get; private set; }

        /// <summary>
        /// TableInternalX x 0.5.
        /// </summary>
        public float TableInternalX_Half { get; private set; }

        /// <summary>
        /// Internal z size of the play field.
        /// </summary>
        public float TableInternalZ { get; private set; }

        /// <summary>
        /// TableInternalZ x 0.5.
        /// </summary>
        public float TableInternalZ_Half { get; private set; }

        /// <summary>
        /// Gate x size.
        /// </summary>
        public float TableGateX { get; private set; }

        /// <summary>
        /// TableGateX x 0.5.
        /// </summary>
        public float TableGateX_Half { get; private set; }
        
        /// <summary>
        /// Gate z size.
        /// </summary>
        public float TableGateZ { get; private set; }

        /// <summary>
        /// Vertical plane located in the center of team1 gate. That is used to check ball direction inside this gate.
        /// </summary>
        public Plane TableGateVerticalPlaneTeam1 { get; private set; }

        /// <summary>
        /// Vertical plane located in the center of team2 gate. That is used to check ball direction inside this gate.
        /// </summary>
        public Plane TableGateVerticalPlaneTeam2 { get; private set; }

        //=========================
        // BallMinVelocityZ
        //=========================
        /// <summary>
        /// Ball min velocity.
        /// </summary>
        public float BallMinVelocityZ { get; private set; }
        
        //=========================
        // BallRadius
        //=========================
        /// <summary>
        /// Ball radius.
        /// </summary>
        public float BallRadius { get; private set; }

        //=========================
        // BallMaxVelocity
        //=========================
        /// <summary>
        /// Ball max velocity (magnitude).
        /// </summary>
        public float BallMaxVelocity { get; private set; }

        //=========================
        // BallMaxVelocity_Sq
        //=========================
        /// <summary>
        /// BallMaxVelocity x BallMaxVelocity
        /// </summary>
        public float BallMaxVelocitySq { get; private set; }

        //=========================
        // HitWallSpace
        //=========================
        /// <summary>
        /// How much space between the wall and the ball is left after ball hit the wall.
        /// </summary>
        public float HitWallSpace { get; private set; }

        //=========================
        // PlayerSizeX
        //=========================
        /// <summary>
        /// Size of x Player in the game.
        /// </summary>
        public float PlayerSizeX { get; private set; }

        /// <summary>
        /// PlayerSizeX x 0.5.
        /// </summary>
        public float PlayerSizeX_Half { get; private set; }

        /// <summary>
        /// PlayerSizeX_Half + BallRadius.
        /// </summary>
        public float PlayerSizeX_Half_Plus_BallRadius { get; private set; }

        //=========================
        // PlayerSizeZ
        //=========================
        /// <summary>
        /// Size of z Player in the game.
        /// </summary>
        public float PlayerSizeZ { get; private set; }

        //=========================
        // KickDistance
        //=========================
        /// <summary>
        /// Distance of additional movement to the forward direction of the ball after it is stroken by the player.
        /// </summary>
        public float KickDistance { get; private set; }

        /// <summary>
        /// Distance of extended additional movement to the forward direction of the ball after it is stroken by the player.
        /// </summary>
        public float KickDistanceExtended { get; private set; }

        /// <summary>
        /// x difference
        /// </summary>
        public float KickDiffX { get; private set; }

        /// <summary>
        /// Static, but assigned only in initialize.
        /// </summary>
        public static float RotationVelocityDeviationPlus { get; private set; }

        public static float RotationVelocityDeviationMinus { get; private set; }

        #endregion

        #region Public Methods

        //=========================
        // GetCameraTop
        //=========================
        /// <summary>
        /// Gets CameraTop position.
        /// </summary>
        /// <returns>CameraTop position.</returns>
        public PositionRotationEntry GetCameraTop()
        {
            // The state is checked on every call, so an ad state change moves the camera on the
            // next FixedUpdate.
            return AdvertisementManager.Inst.State == Enumerations.AdvertisementManagerState.AdFree ? this._cameraTop : this._cameraTopAd;
        }

        //=========================
        // GetCameraBottom
        //=========================
        /// <summary>
        /// Gets CameraBottom position.
        /// </summary>
        /// <returns>CameraBottom position.</returns>
        public PositionRotationEntry GetCameraBottom()
        {
            return AdvertisementManager.Inst.State == Enumerations.AdvertisementManagerState.AdFree ? this._cameraBottom : this._cameraBottomAd;
        }

        #endregion

        #region Private Methods

        //=========================
        // initialize
        //=========================
        /// <summary>
        /// Initialize the main settings.
        /// </summary>
        private void initialize()
        {
            // TopWalls are located horizontally, Left_wall - vertically
            BoxCollider topWallLeftBoxBoarderCollider = (BoxCollider)GameObjectsCache.Inst.TopWall_Left.collider;
            // The casts throw if these walls lack box colliders.
            BoxCollider topWallRightBoxBoarderCollider = (BoxCollider)GameObjectsCache.Inst.TopWall_Right.collider;
            BoxCollider bottomWallRightBoxBoarderCollider = (BoxCollider)GameObjectsCache.Inst.BottomWall_Right.collider;
            // 0.5 is removed at each side. Example: walls at -5 and 5 give 9.
            TableInternalX = Mathf.Abs(GameObjectsCache.Inst.LeftWall.position.x - GameObjectsCache.Inst.RightWall.position.x) - 0.5f - 0.5f;
            TableInternalX_Half = TableInternalX / 2;
            // Table z is taken from the colliders' center x.
            TableInternalZ = Mathf.Abs(topWallLeftBoxBoarderCollider.center.x - bottomWallRightBoxBoarderCollider.center.x) - 0.5f - 0.5f;
            TableInternalZ_Half = TableInternalZ / 2;
            // These are the facing edges of the two top walls, and their gap is the gate width.
            // Example: centers 3 and -3 with size 4 give edges 1 and -1, so the gate is 2.
            float gateZ1 = topWallLeftBoxBoarderCollider.center.y - topWallLeftBoxBoarderCollider.size.y / 2;
            float gateZ2 = topWallRightBoxBoarderCollider.center.y + topWallRightBoxBoarderCollider.size.y / 2;
            TableGateX = Mathf.Abs(gateZ1 - gateZ2);
            TableGateX_Half = TableGateX / 2;
            TableGateZ = 0.48000002f;

            // Team1's gate plane lies at the negative z end and Team2's at the positive end.
            TableGateVerticalPlaneTeam1 = new Plane(Vector3.forward, new Vector3(0, 0, -TableInternalZ_Half));
            TableGateVerticalPlaneTeam2 = new Plane(Vector3.forward, new Vector3(0, 0, TableInternalZ_Half));

            //======================
            // Camera
            //======================
            _cameraTop = new PositionRotationEntry(new Vector3(0, 11.8f, -2.38f), new Vector3(82, 0, 0));
            // The Ad poses sit higher and look down more steeply than the plain ones.
            _cameraBottom = new PositionRotationEntry(new Vector3(0, 8.3f, -4.3f), new Vector3(65, 0, 0));
            _cameraTopAd = new PositionRotationEntry(new Vector3(0, 13.2f, -0.22f), new Vector3(88, 0, 0));
            _cameraBottomAd = new PositionRotationEntry(new Vector3(0, 9.9f, -3f), new Vector3(71, 0, 0));

            //======================
            // Ball
            //======================
            BallMinVelocityZ = 1.5f;
            BallRadius = ((SphereCollider)GameObjectsCache.Inst.Ball.collider).radius;
            BallMaxVelocity = 20;
            // Stored squared so speed can be compared with sqrMagnitude, without a square root.
            // Here 20 gives 400.
            BallMaxVelocitySq = BallMaxVelocity * BallMaxVelocity;
            // Four ball radii.
            HitWallSpace = 4 * BallRadius;

            //=======================
            // Player / Rod
            //=======================
            PlayerSizeX = ((BoxCollider)GameObjectsCache.Inst.Players[0][0].collider).size.z;
            // Uses collider size z for x and size x for z, read from the first player of the first
            // row only. All players are assumed the same size.
            PlayerSizeX_Half = PlayerSizeX / 2;
            PlayerSizeZ = ((BoxCollider)GameObjectsCache.Inst.Players[0][0].collider).size.x;
            KickDistance = BallRadius;
            // Twice the kick distance, which equals one ball radius.
            KickDistanceExtended = KickDistance * 2.0f;

            // Example: a player size of 0.3 and a radius of 0.1 give 0.2.
            KickDiffX = PlayerSizeX_Half + BallRadius / 2;
            PlayerSizeX_Half_Plus_BallRadius = PlayerSizeX_Half + BallRadius;

            // The plus value widens the maximum in RodSpeedSettingsEntry.
            RotationVelocityDeviationPlus = 0.5f;
            RotationVelocityDeviationMinus = 0.2f;
        }

        #endregion
    }
}
