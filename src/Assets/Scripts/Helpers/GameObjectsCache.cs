/*
 * Builds a lazily created singleton that, on first access, looks up the scene objects and loads
 * the resource assets listed below, then exposes them as read-only properties so other code does
 * not repeat those searches. The constructor runs four loaders in a fixed order: first the table
 * walls, ball, rods and players; then the menu objects, including the arcade level grid; then
 * materials and textures with their render queues; and finally the audio clips. Scene lookups go
 * through FindGameObject and FindGameObjectRigidBody, which throw on any missing object. The first
 * read of Inst must therefore happen once the scene objects exist and are active.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace Assets.Scripts.Helpers
{
    public class GameObjectsCache
    {
        /// <summary>
        /// Holds the single instance and stays null until a constructor call completes. If any
        /// lookup throws, nothing is assigned, so the next read of Inst attempts the whole
        /// construction again.
        /// </summary>
        private static GameObjectsCache _inst = null;

        /// <summary>
        /// Private, so Inst is the only way to get an instance. Each loader fills its own group of
        /// properties, and an exception from any of them leaves the constructor with no instance
        /// created.
        /// </summary>
        private GameObjectsCache()
        {
            initializeCommon();
            initializeMenu();
            initializeMaterialsAndTextures();
            initializeAudioClips();
        }

        /// <summary>
        /// Creates the cache on the first read and returns that same object on every later read.
        /// All cached references and child lists therefore reflect the scene as it was at that
        /// first read.
        /// </summary>
        public static GameObjectsCache Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new GameObjectsCache();
                }
                return _inst;
            }
        }

        #region Game scene 

        /// <summary>
        /// The side walls are kept as rigidbodies because initializeCommon picks each rod joint by
        /// comparing its connected body with LeftWall. The top and bottom walls are split into left
        /// and right halves and kept as plain objects.
        /// </summary>
        public Rigidbody LeftWall { get; private set; }
        public Rigidbody RightWall { get; private set; }
        public GameObject TopWall_Left { get; private set; }
        public GameObject TopWall_Right { get; private set; }
        public GameObject BottomWall_Left { get; private set; }
        public GameObject BottomWall_Right { get; private set; }

        public Rigidbody Ball { get; private set; }

        public GameObject Rods { get; private set; }
        /// <summary>
        /// One joint per rod, eight in all. Each entry is the ConfigurableJoint on that rod whose
        /// connected body is LeftWall.
        /// </summary>
        public ConfigurableJoint[] RodJoints { get; private set; }
        /// <summary>
        /// Jagged array indexed [rod][slot], with row lengths taken from rodPlayersCount. For
        /// example, Players[0] holds one body and Players[2] holds three.
        /// </summary>
        public Rigidbody[][] Players { get; private set; }

        #endregion

        #region Menu scene

        public GameObject MainMenu { get; private set; }
        public GameObject MainMenu_Sound { get; private set; }
        /// <summary>
        /// All direct children of MainMenu in transform order, whether active or not.
        /// </summary>
        public GameObject[] MainMenuChilds { get; private set; }

        public GameObject Tutorial1Menu { get; private set; }
        public GameObject Tutorial2Menu { get; private set; }

        public GameObject SettingsMenu { get; private set; }
        public GameObject SettingsMenu_Back { get; private set; }

        public GameObject SettingsMenu_MoveMinus { get; private set; }
        public GameObject SettingsMenu_MoveText { get; private set; }
        public GameObject SettingsMenu_MovePlus { get; private set; }

        public GameObject SettingsMenu_TiltMinus { get; private set; }
        public GameObject SettingsMenu_TiltText { get; private set; }
        public GameObject SettingsMenu_TiltPlus { get; private set; }

        public GameObject GameMenu { get; private set; }
        public GameObject GameMenu_Back { get; private set; }
        /// <summary>
        /// Only the GameMenu children that were active when the cache was built. Children switched
        /// on later are not in this array, because it is never rebuilt.
        /// </summary>
        public GameObject[] GameMenuChilds { get; private set; }

        public GameObject GameMenuGoal { get; private set; }

        public GameObject PauseMenu { get; private set; }
        public GameObject PauseMenu_Back { get; private set; }
        public GameObject PauseMenu_Sound { get; private set; }

        public GameObject RateMenu { get; private set; }

        public GameObject ArcadeModeMenu { get; private set; }
        /// <summary>
        /// Level buttons indexed by zero-based level number, filled row by row by
        /// initializeArcadeModeMenu.
        /// </summary>
        public GameObject[] ArcadeModeMenu_Levels { get; private set; }
        public GameObject ArcadeModeMenu_Back { get; private set; }
        public GameObject ArcadeModeMenu_Play { get; private set; }

        public GameObject ArcadeModeMenuStart { get; private set; }
        public GameObject ArcadeModeMenuStart_Level { get; private set; }
        public GameObject ArcadeModeMenuStart_OpponentSkills { get; private set; }
        public GameObject ArcadeModeMenuStart_OpponentSpeed { get; private set; }
        public GameObject ArcadeModeMenuStart_Stars { get; private set; }
        public GameObject ArcadeModeMenuStart_Back { get; private set; }
        public GameObject ArcadeModeMenuStart_Sound { get; private set; }

        public GameObject ArcadeModeMenuFinish { get; private set; }
        public GameObject ArcadeModeMenuFinish_Back { get; private set; }
        public GameObject ArcadeModeMenuFinish_Level { get; private set; }
        public GameObject ArcadeModeMenuFinish_Text { get; private set; }

        public GameObject ClassicModeMenuStart { get; private set; }
        public GameObject ClassicModeMenuStart_Mode { get; private set; }
        public GameObject ClassicModeMenuStart_Back { get; private set; }
        public GameObject ClassicModeMenuStart_Sound { get; private set; }

        public GameObject ClassicModeMenuFinish { get; private set; }
        public GameObject ClassicModeMenuFinish_Text { get; private set; }
        public GameObject ClassicModeMenuFinish_Back { get; private set; }
        public GameObject ClassicModeMenuFinish_Sound { get; private set; }

        public GameObject ClassicModeMenuFinish_BeginnerText { get; private set; }
        public GameObject ClassicModeMenuFinish_BeginnerT1 { get; private set; }
        public GameObject ClassicModeMenuFinish_BeginnerT2 { get; private set; }
        public GameObject ClassicModeMenuFinish_AdvancedText { get; private set; }
        public GameObject ClassicModeMenuFinish_AdvancedT1 { get; private set; }
        public GameObject ClassicModeMenuFinish_AdvancedT2 { get; private set; }
        public GameObject ClassicModeMenuFinish_MasterText { get; private set; }
        public GameObject ClassicModeMenuFinish_MasterT1 { get; private set; }
        public GameObject ClassicModeMenuFinish_MasterT2 { get; private set; }
        public GameObject ClassicModeMenuFinish_ExpertText { get; private set; }
        public GameObject ClassicModeMenuFinish_ExpertT1 { get; private set; }
        public GameObject ClassicModeMenuFinish_ExpertT2 { get; private set; }
        public GameObject ClassicModeMenuFinish_GodText { get; private set; }
        public GameObject ClassicModeMenuFinish_GodT1 { get; private set; }
        public GameObject ClassicModeMenuFinish_GodT2 { get; private set; }

        #endregion

        #region Textures & Materials & AudioClips

        /// <summary>
        /// Resources.Load returns null for a path it cannot find, and these texture properties are
        /// not checked, so a missing texture only shows up where it is used.
        /// </summary>
        public Texture Texture_PixelWhite { get; private set; }
        public Texture Texture_PixelBlack { get; private set; }
        public Texture Texture_RemoveAD { get; private set; }
        public Texture Texture_Ball { get; private set; }
        public Texture Texture_ArrowGreenLeft { get; private set; }
        public Texture Texture_ArrowGreenRight { get; private set; }
        public Texture Texture_ArrowRedLeft { get; private set; }
        public Texture Texture_ArrowRedRight { get; private set; }

        public Material Material_Button_120x120 { get; private set; }
        public Material Material_Button_SoundOn { get; private set; }
        public Material Material_Button_SoundOff { get; private set; }

        public Material Material_Button_ArcadeMode_Current { get; private set; }
        public Material Material_Button_ArcadeMode_Locked { get; private set; }
        public Material Material_Button_ArcadeMode_LockedRed { get; private set; }

        public Material Material_Button_ArcadeMode_Star0 { get; private set; }
        public Material Material_Button_ArcadeMode_Star0Current { get; private set; }
        public Material Material_Button_ArcadeMode_Star1 { get; private set; }
        public Material Material_Button_ArcadeMode_Star1Current { get; private set; }
        public Material Material_Button_ArcadeMode_Star2 { get; private set; }
        public Material Material_Button_ArcadeMode_Star2Current { get; private set; }
        public Material Material_Button_ArcadeMode_Star3 { get; private set; }
        public Material Material_Button_ArcadeMode_Star3Current { get; private set; }

        public Material Material_Dialog_360x240 { get; private set; }
        public Material Material_Dialog_360x360 { get; private set; }
        public Material Material_Dialog_360x480 { get; private set; }

        public Material Material_Stars1 { get; private set; }
        public Material Material_Stars2 { get; private set; }
        public Material Material_Stars3 { get; private set; }

        public AudioClip AudioClip_Goal { get; private set; }
        public AudioClip AudioClip_Kick { get; private set; }
        public AudioClip AudioClip_Shot { get; private set; }
        public AudioClip AudioClip_Whistle { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Wraps GameObject.Find so that a missing name fails at once, with the name in the
        /// message, instead of leaving a null property. GameObject.Find only returns active
        /// objects, so an inactive object with the right name also throws here.
        /// </summary>
        public GameObject FindGameObject(string gameObjectName)
        {
            GameObject gameObject = GameObject.Find(gameObjectName);
            if (gameObject == null)
            {
                throw new System.InvalidOperationException(string.Format("Can't find GameObject with name '{0}'", gameObjectName));
            }
            return gameObject;
        }
        /// <summary>
        /// Performs the same lookup, then also requires a Rigidbody. It throws
        /// InvalidOperationException if either the object or its body is missing.
        /// </summary>
        public Rigidbody FindGameObjectRigidBody(string gameObjectName)
        {
            GameObject gameObject = FindGameObject(gameObjectName);
            if (gameObject.rigidbody == null)
            {
                throw new System.InvalidOperationException(string.Format("There is no 'Rigidbody' for GameObject with name '{0}'", gameObjectName));
            }
            return gameObject.rigidbody;
        }

        /// <summary>
        /// Fills the table properties. LeftWall must be assigned before the rod loop, because each
        /// rod's joint is chosen by matching its connected body against it.
        /// </summary>
        private void initializeCommon()
        {
            LeftWall = FindGameObjectRigidBody("LeftWall");
            RightWall = FindGameObjectRigidBody("RightWall");
            TopWall_Left = FindGameObject("TopWall_Left");
            TopWall_Right = FindGameObject("TopWall_Right");
            BottomWall_Left = FindGameObject("BottomWall_Left");
            BottomWall_Right = FindGameObject("BottomWall_Right");

            Ball = FindGameObjectRigidBody("Ball");

            Rods = FindGameObject("Rods");

            // Looks up eight rods named RodC_0 to RodC_7. This array's length also bounds the
            // Players loops below.
            RodJoints = new ConfigurableJoint[8];
            for (int i = 0; i < RodJoints.Length; i++)
            {
                GameObject rodGo = FindGameObject(string.Format("RodC_{0}", i));
                // A rod can carry several ConfigurableJoints; only the first whose connected body
                // is LeftWall is kept. A rod with no such joint throws just below.
                RodJoints[i] = rodGo.GetComponents<ConfigurableJoint>().Where(v => v.connectedBody.rigidbody == LeftWall).FirstOrDefault();
                if (RodJoints[i] == null)
                {
                    throw new System.InvalidOperationException(string.Format("Can't find 'ConfigurableJoint' for 'Rod_{0}'", i));
                }
            }

            // Players per rod, in rod order, 18 in total. The array's length must stay equal to
            // RodJoints.Length, or the loop below reads past its end.
            int[] rodPlayersCount = new int[] { 1, 2, 3, 3, 3, 3, 2, 1 };
            Players = new Rigidbody[RodJoints.Length][];
            for (int i = 0; i < RodJoints.Length; i++)
            {
                int count = rodPlayersCount[i];
                Players[i] = new Rigidbody[count];
                for (int j = 0; j < count; j++)
                {
                    // Names follow Player_{rod}_{slot}; for example, rod 3, slot 2 looks up
                    // Player_3_2. Each of these objects must have a Rigidbody.
                    Players[i][j] = FindGameObjectRigidBody(string.Format("Player_{0}_{1}", i, j));
                }
            }
        }
        /// <summary>
        /// Looks up the menu objects group by group. The arcade level grid is built by
        /// initializeArcadeModeMenu, which also reparents and moves objects in the scene.
        /// </summary>
        private void initializeMenu()
        {
            MainMenu = FindGameObject("MainMenu");
            MainMenu_Sound = FindGameObject("MainMenu_Sound");
            List<GameObject> mainChilds = new List<GameObject>();
            // Copies every direct child, with no active-state filter, unlike the GameMenu loop
            // below.
            for (int i = 0; i < MainMenu.transform.childCount; i++)
            {
                mainChilds.Add(MainMenu.transform.GetChild(i).gameObject);
            }
            MainMenuChilds = mainChilds.ToArray();
            Tutorial1Menu = FindGameObject("Tutorial1Menu");
            Tutorial2Menu = FindGameObject("Tutorial2Menu");

            SettingsMenu = FindGameObject("SettingsMenu");
            SettingsMenu_Back = FindGameObject("SettingsMenu_Back");
            SettingsMenu_MoveMinus = FindGameObject("SettingsMenu_MoveMinus");
            SettingsMenu_MoveText = FindGameObject("SettingsMenu_MoveText");
            SettingsMenu_MovePlus = FindGameObject("SettingsMenu_MovePlus");
            SettingsMenu_TiltMinus = FindGameObject("SettingsMenu_TiltMinus");
            SettingsMenu_TiltText = FindGameObject("SettingsMenu_TiltText");
            SettingsMenu_TiltPlus = FindGameObject("SettingsMenu_TiltPlus");

            GameMenu = FindGameObject("GameMenu");
            GameMenu_Back = FindGameObject("GameMenu_Back");
            List<GameObject> gameChilds = new List<GameObject>();
            for (int i = 0; i < GameMenu.transform.childCount; i++)
            {
                GameObject childGo = GameMenu.transform.GetChild(i).gameObject;
                // Filters by active state at construction time only; GameMenuChilds is not
                // refreshed afterwards.
                if (childGo.activeInHierarchy)
                {
                    gameChilds.Add(childGo);
                }
            }
            GameMenuChilds = gameChilds.ToArray();
            GameMenuGoal = FindGameObject("GameMenuGoal");

            PauseMenu = FindGameObject("PauseMenu");
            PauseMenu_Back = FindGameObject("PauseMenu_Back");
            PauseMenu_Sound = FindGameObject("PauseMenu_Sound");

            RateMenu = FindGameObject("RateMenu");

            initializeArcadeModeMenu();

            ArcadeModeMenuStart = FindGameObject("ArcadeModeMenuStart");
            ArcadeModeMenuStart_Level = FindGameObject("ArcadeModeMenuStart_Level");
            ArcadeModeMenuStart_OpponentSkills = FindGameObject("ArcadeModeMenuStart_OpponentSkills");
            ArcadeModeMenuStart_OpponentSpeed = FindGameObject("ArcadeModeMenuStart_OpponentSpeed");
            ArcadeModeMenuStart_Stars = FindGameObject("ArcadeModeMenuStart_Stars");
            ArcadeModeMenuStart_Back = FindGameObject("ArcadeModeMenuStart_Back");
            ArcadeModeMenuStart_Sound = FindGameObject("ArcadeModeMenuStart_Sound");
            ArcadeModeMenuFinish = FindGameObject("ArcadeModeMenuFinish");
            ArcadeModeMenuFinish_Back = FindGameObject("ArcadeModeMenuFinish_Back");
            ArcadeModeMenuFinish_Level = FindGameObject("ArcadeModeMenuFinish_Level");
            ArcadeModeMenuFinish_Text = FindGameObject("ArcadeModeMenuFinish_Text");

            ClassicModeMenuStart = FindGameObject("ClassicModeMenuStart");
            ClassicModeMenuStart_Mode = FindGameObject("ClassicModeMenuStart_Mode");
            ClassicModeMenuStart_Back = FindGameObject("ClassicModeMenuStart_Back");
            ClassicModeMenuStart_Sound = FindGameObject("ClassicModeMenuStart_Sound");
            ClassicModeMenuFinish = FindGameObject("ClassicModeMenuFinish");
            ClassicModeMenuFinish_Text = FindGameObject("ClassicModeMenuFinish_Text");
            ClassicModeMenuFinish_Back = FindGameObject("ClassicModeMenuFinish_Back");
            ClassicModeMenuFinish_Sound = FindGameObject("ClassicModeMenuFinish_Sound");
            ClassicModeMenuFinish_BeginnerText = FindGameObject("ClassicModeMenuFinish_BeginnerText");
            ClassicModeMenuFinish_BeginnerT1 = FindGameObject("ClassicModeMenuFinish_BeginnerT1");
            ClassicModeMenuFinish_BeginnerT2 = FindGameObject("ClassicModeMenuFinish_BeginnerT2");
            ClassicModeMenuFinish_AdvancedText = FindGameObject("ClassicModeMenuFinish_AdvancedText");
            ClassicModeMenuFinish_AdvancedT1 = FindGameObject("ClassicModeMenuFinish_AdvancedT1");
            ClassicModeMenuFinish_AdvancedT2 = FindGameObject("ClassicModeMenuFinish_AdvancedT2");
            ClassicModeMenuFinish_MasterText = FindGameObject("ClassicModeMenuFinish_MasterText");
            ClassicModeMenuFinish_MasterT1 = FindGameObject("ClassicModeMenuFinish_MasterT1");
            ClassicModeMenuFinish_MasterT2 = FindGameObject("ClassicModeMenuFinish_MasterT2");
            ClassicModeMenuFinish_ExpertText = FindGameObject("ClassicModeMenuFinish_ExpertText");
            ClassicModeMenuFinish_ExpertT1 = FindGameObject("ClassicModeMenuFinish_ExpertT1");
            ClassicModeMenuFinish_ExpertT2 = FindGameObject("ClassicModeMenuFinish_ExpertT2");
            ClassicModeMenuFinish_GodText = FindGameObject("ClassicModeMenuFinish_GodText");
            ClassicModeMenuFinish_GodT1 = FindGameObject("ClassicModeMenuFinish_GodT1");
            ClassicModeMenuFinish_GodT2 = FindGameObject("ClassicModeMenuFinish_GodT2");
        }
        /// <summary>
        /// Builds the arcade level-selection grid. It clones the one existing level button,
        /// ArcadeModeMenu_Level_0, into a grid of ARCADE_MODE_MENU_ROWS by ARCADE_MODE_MENU_COLS
        /// cells under ArcadeModeMenu, then places Back and Play below the grid.
        /// </summary>
        private void initializeArcadeModeMenu()
        {
            ArcadeModeMenu = FindGameObject("ArcadeModeMenu");
            ArcadeModeMenu_Back = FindGameObject("ArcadeModeMenu_Back");
            ArcadeModeMenu_Play = FindGameObject("ArcadeModeMenu_Play");
            // Detaches every current child of ArcadeModeMenu to the scene root. Back and Play are
            // looked up before this while they are still in place, and afterwards the menu's
            // children are only the level buttons plus Back and Play, reparented below.
            ArcadeModeMenu.transform.DetachChildren();
            // The array is sized by ARCADE_MODE_LEVELS while the loops fill ROWS times COLS slots.
            // The grid must therefore not have more cells than this length, or an index goes out
            // of range.
            ArcadeModeMenu_Levels = new GameObject[GSettings.ARCADE_MODE_LEVELS];
            GameObject levelGo0 = FindGameObject("ArcadeModeMenu_Level_0");
            // The grid spans 5 by 10.5 local units centred on the parent: left edge -2.5, top
            // 5.25, column step 1.25, row step 1.05. For example, column 2, row 3 lands at x =
            // -2.5 + 2.5 = 0.0 and z = 5.25 - 3.15 = 2.1.
            float levelWidth = 5.0f;
            float levelHeight = 10.5f;
            float levelLeft = -levelWidth / 2;
            float levelTop = levelHeight / 2;
            float levelWidthDelta = levelWidth / 4;
            float levelHeightDelta = levelHeight / 10;
            for (int j = 0; j < GSettings.ARCADE_MODE_MENU_ROWS; j++)
            {
                for (int i = 0; i < GSettings.ARCADE_MODE_MENU_COLS; i++)
                {
                    // Numbering is row-major: level = row * COLS + column, so the first cell of
                    // row 1 is level COLS.
                    int levelNumber = j * GSettings.ARCADE_MODE_MENU_COLS + i;
                    // The first cell reuses the existing Level_0 object. Every other cell is an
                    // Instantiate clone of it, which copies its children, including the Text child
                    // used below.
                    GameObject levelGo = i == 0 && j == 0 ? levelGo0 : (GameObject)Object.Instantiate(levelGo0);
                    // Replaces Unity's default clone name with the same numbered pattern Level_0
                    // uses.
                    levelGo.name = string.Format("ArcadeModeMenu_Level_{0}", levelNumber);
                    // Sets the parent before localPosition, so the position is relative to
                    // ArcadeModeMenu and not to the world.
                    levelGo.transform.parent = ArcadeModeMenu.transform;
                    levelGo.transform.localPosition = new Vector3(levelLeft + i * levelWidthDelta, 0.0f, levelTop - j * levelHeightDelta);
                    // Labels are one-based, so level 0 shows "1". A Level_0 without a Text child
                    // carrying a TextMesh makes these lines throw NullReferenceException.
                    Transform textTr = levelGo.transform.FindChild("Text");
                    TextMesh text = textTr.GetComponent<TextMesh>();
                    text.text = (levelNumber + 1).ToString();

                    ArcadeModeMenu_Levels[levelNumber] = levelGo;
                }
            }
            ArcadeModeMenu_Back.transform.parent = ArcadeModeMenu.transform;
            // Back sits ten row steps below the top, at z = 5.25 - 10.5 = -5.25, on the left edge
            // x = -2.5. Play sits at the same height four column steps to the right, at x = 2.5,
            // mirroring Back.
            ArcadeModeMenu_Back.transform.localPosition = new Vector3(levelLeft, 0.0f, levelTop - 10 * levelHeightDelta);
            ArcadeModeMenu_Play.transform.parent = ArcadeModeMenu.transform;
            ArcadeModeMenu_Play.transform.localPosition = new Vector3(levelLeft + 4 * levelWidthDelta, 0.0f, levelTop - 10 * levelHeightDelta);
        }
        /// <summary>
        /// Loads textures and materials and sets render queues. Unity draws lower queues first, so
        /// among these materials the table gate (2997) draws first, then the dialogs (2998), then
        /// the buttons and stars (2999), keeping buttons on top of dialogs.
        /// </summary>
        private void initializeMaterialsAndTextures()
        {
            Texture_PixelWhite = Resources.Load<Texture>(@"Textures/PixelWhite_Texture");
            Texture_PixelBlack = Resources.Load<Texture>(@"Textures/PixelBlack_Texture");
            Texture_RemoveAD = Resources.Load<Texture>(@"Textures/RemoveAD_Texture");
            Texture_Ball = Resources.Load<Texture>(@"Textures/Ball");
            Texture_ArrowGreenLeft = Resources.Load<Texture>(@"Textures/ArrowGreenLeft");
            Texture_ArrowGreenRight = Resources.Load<Texture>(@"Textures/ArrowGreenRight");
            Texture_ArrowRedLeft = Resources.Load<Texture>(@"Textures/ArrowRedLeft");
            Texture_ArrowRedRight = Resources.Load<Texture>(@"Textures/ArrowRedRight");

            // Uses the untyped Load overload with a cast. A missing asset yields null, and its
            // renderQueue assignment below then throws NullReferenceException.
            Material_Button_120x120 = (Material)Resources.Load(@"Materials/Button_120x120_Material", typeof(Material));
            Material_Button_SoundOn = (Material)Resources.Load(@"Materials/Button_SoundOn_Material", typeof(Material));
            Material_Button_SoundOff = (Material)Resources.Load(@"Materials/Button_SoundOff_Material", typeof(Material));

            Material_Button_ArcadeMode_Current = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Current_Material", typeof(Material));
            Material_Button_ArcadeMode_Locked = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Locked_Material", typeof(Material));
            Material_Button_ArcadeMode_LockedRed = (Material)Resources.Load(@"Materials/Button_ArcadeMode_LockedRed_Material", typeof(Material));

            Material_Button_ArcadeMode_Star0 = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star0_Material", typeof(Material));
            Material_Button_ArcadeMode_Star0Current = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star0Current_Material", typeof(Material));
            Material_Button_ArcadeMode_Star1 = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star1_Material", typeof(Material));
            Material_Button_ArcadeMode_Star1Current = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star1Current_Material", typeof(Material));
            Material_Button_ArcadeMode_Star2 = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star2_Material", typeof(Material));
            Material_Button_ArcadeMode_Star2Current = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star2Current_Material", typeof(Material));
            Material_Button_ArcadeMode_Star3 = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star3_Material", typeof(Material));
            Material_Button_ArcadeMode_Star3Current = (Material)Resources.Load(@"Materials/Button_ArcadeMode_Star3Current_Material", typeof(Material));

            // renderQueue is set on the loaded asset itself, so the change applies to every
            // renderer that shares the material.
            Material_Button_120x120.renderQueue = 2999;
            Material_Button_SoundOn.renderQueue = 2999;
            Material_Button_SoundOff.renderQueue = 2999;

            Material_Button_ArcadeMode_Locked.renderQueue = 2999;
            Material_Button_ArcadeMode_Star0.renderQueue = 2999;
            Material_Button_ArcadeMode_Star0Current.renderQueue = 2999;
            Material_Button_ArcadeMode_Star1.renderQueue = 2999;
            Material_Button_ArcadeMode_Star1Current.renderQueue = 2999;
            Material_Button_ArcadeMode_Star2.renderQueue = 2999;
            Material_Button_ArcadeMode_Star2Current.renderQueue = 2999;
            Material_Button_ArcadeMode_Star3.renderQueue = 2999;
            Material_Button_ArcadeMode_Star3Current.renderQueue = 2999;

            Material_Dialog_360x240 = (Material)Resources.Load(@"Materials/Dialog_360x240_Material", typeof(Material));
            Material_Dialog_360x360 = (Material)Resources.Load(@"Materials/Dialog_360x360_Material", typeof(Material));
            Material_Dialog_360x480 = (Material)Resources.Load(@"Materials/Dialog_360x480_Material", typeof(Material));

            Material_Dialog_360x240.renderQueue = 2998;
            Material_Dialog_360x360.renderQueue = 2998;
            Material_Dialog_360x480.renderQueue = 2998;

            // The gate material is adjusted here but not stored in a property.
            Material gateMaterial = (Material)Resources.Load(@"Materials/Table_Gate_Material", typeof(Material));
            gateMaterial.renderQueue = 2997;

            Material_Stars1 = (Material)Resources.Load(@"Materials/Stars1_Material", typeof(Material));
            Material_Stars2 = (Material)Resources.Load(@"Materials/Stars2_Material", typeof(Material));
            Material_Stars3 = (Material)Resources.Load(@"Materials/Stars3_Material", typeof(Material));

            Material_Stars1.renderQueue = 2999;
            Material_Stars2.renderQueue = 2999;
            Material_Stars3.renderQueue = 2999;
        }
        /// <summary>
        /// Loads the clips without checks, so a missing clip leaves its property null.
        /// </summary>
        private void initializeAudioClips()
        {
            AudioClip_Goal = Resources.Load<AudioClip>(@"AudioClips/Goal");
            AudioClip_Kick = Resources.Load<AudioClip>(@"AudioClips/Kick");
            AudioClip_Shot = Resources.Load<AudioClip>(@"AudioClips/Shot");
            AudioClip_Whistle = Resources.Load<AudioClip>(@"AudioClips/Whistle");
        }
        #endregion
    }
}
