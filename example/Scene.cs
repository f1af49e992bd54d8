/*
 * Builds the game's scene in code. It makes a camera, the table walls, the ball, eight rods of
 * figures, the menu panels and the MainUpdater object, each named as the game finds them.
 * GameObject.loading stays set while objects are made and is cleared before the behaviours on
 * active objects are woken. All sizes follow from the table constants: rods, walls and ball sit at
 * ball height around the origin, and the menus hang above at MENU_HEIGHT.
 */
using Assets.Scripts.MonoBehaviours;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds in code the scene that the game looks up by name; no Unity scene file is written.
    /// </summary>
    public static class Scene
    {
        #region Constants

        /// <summary>
        /// Half the inner width of the table (across, x) and half its inner length (along, z).
        /// </summary>
        private const float TABLE_HALF_X = 3f;
        /// <summary>
        /// The inner length is 10, which eight rods 1.25 apart exactly fill.
        /// </summary>
        private const float TABLE_HALF_Z = 5f;
        /// <summary>
        /// Half the gate opening in each end, so the end walls run from 1.2 to 3 on each side.
        /// </summary>
        private const float GATE_HALF = 1.2f;
        /// <summary>
        /// Also the height of the ball's center, so rods and walls stand at the same height.
        /// </summary>
        private const float BALL_RADIUS = 0.18f;
        /// <summary>
        /// Panels hang at height 6, between the table and the camera at 13.2.
        /// </summary>
        private const float MENU_HEIGHT = 6f;

        #endregion

        #region Public Methods

        //=====================
        // Build
        //=====================
        /// <summary>
        /// Makes every object active, then wakes the behaviours once all are there, as a scene load
        /// does; the object with MainUpdaterBehaviour is made last.
        /// </summary>
        public static void Build()
        {
            GameObject.loading = true;

            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 13.2f, -0.22f);

            buildTable();
            buildMenus();
            // Made after the table and the menus, so its behaviour is created last.
            new GameObject("MainUpdater").AddComponent<MainUpdaterBehaviour>();

            GameObject.loading = false;
            // Only behaviours on active objects are woken here.
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.wake();
                }
            }
        }

        #endregion

        #region Table

        private static void buildTable()
        {
            // A side wall is 1 wide at x plus or minus 3.5, so its inner face lies on x = 3 or -3.
            // It is 12 long, past both end walls.
            var leftWall = sideWall("LeftWall", -TABLE_HALF_X - 0.5f);
            sideWall("RightWall", TABLE_HALF_X + 0.5f);
            // GSettings reads the end walls in their own axes: center.x along the table, center.y
            // and size.y across it, so they are turned to map x to z and y to x.
            endWall("TopWall_Left", TABLE_HALF_Z + 0.5f, 1);
            endWall("TopWall_Right", TABLE_HALF_Z + 0.5f, -1);
            // TopWall_Left gives a local center of (5.5, 2.1, 0) and size y of 1.8. In world terms
            // that puts it at x = 2.1, z = 5.5, covering x from 1.2 to 3 and z from 5 to 6.
            endWall("BottomWall_Left", -TABLE_HALF_Z - 0.5f, 1);
            endWall("BottomWall_Right", -TABLE_HALF_Z - 0.5f, -1);

            var ball = new GameObject("Ball");
            ball.transform.position = new Vector3(0, BALL_RADIUS, 0);
            ball.AddComponent<Rigidbody>();
            // The radius is what Engine's contact test compares against.
            ball.AddComponent<SphereCollider>().radius = BALL_RADIUS;
            // The ball is the only sphere, so its behaviour gets every OnCollisionEnter the
            // physics step raises.
            ball.AddComponent<BallCollisionBehaviour>();

            // Rods 0, 1, 3, 5 are the person's (team 1, attacking +z); the others the computer's,
            // whose rods slide the other way.
            int[] playersCount = new[] { 1, 2, 3, 3, 3, 3, 2, 1 };
            var rods = new GameObject("Rods");
            for (int i = 0; i < playersCount.Length; i++)
            {
                bool isTeam1 = i == 0 || i == 1 || i == 3 || i == 5;
                // With 1, 2 or 3 figures the spacing is 6, 3 or 2.
                float spacing = 2 * TABLE_HALF_X / playersCount[i];

                var rod = new GameObject(string.Format("RodC_{0}", i));
                rod.transform.parent = rods.transform;
                // The rods are centered in 1.25 slots, from z = -4.375 for rod 0 to 4.375 for rod
                // 7.
                rod.transform.position = new Vector3(0, BALL_RADIUS, -TABLE_HALF_Z + 0.625f + 1.25f * i);
                rod.AddComponent<Rigidbody>();
                var joint = rod.AddComponent<ConfigurableJoint>();
                joint.connectedBody = leftWall;
                // Engine measures the slide along this axis, so a computer rod given the same
                // target moves the opposite way in world x.
                joint.secondaryAxis = isTeam1 ? Vector3.right : -Vector3.right;
                // Rods of one and two figures both get plus or minus 1.5, and rods of three get
                // plus or minus 1, half their spacing.
                joint.linearLimit = new SoftJointLimit { limit = playersCount[i] == 1 ? GATE_HALF + 0.3f : spacing / 2 };
                // Engine moves a rod 30 * 0.02 = 0.6 a frame.
                joint.yDrive = new JointDrive { mode = JointDriveMode.Position, maximumForce = 30 };
                joint.angularYZDrive = new JointDrive { mode = JointDriveMode.Position, positionSpring = 50, maximumForce = 30 };

                for (int j = 0; j < playersCount[i]; j++)
                {
                    // A figure's body sits 0.21 off its middle, as PlayerEntity expects; the box is
                    // turned so that its size.z runs across the table.
                    var player = new GameObject(string.Format("Player_{0}_{1}", i, j));
                    player.transform.parent = rod.transform;
                    // Slot centers for three figures are -2, 0 and 2. Team 1 shifts them to -1.79,
                    // 0.21 and 2.21.
                    player.transform.localPosition = new Vector3(-TABLE_HALF_X + spacing * (j + 0.5f) + (isTeam1 ? 0.21f : -0.21f), 0, 0);
                    player.transform.localRotation = Quaternion.AngleAxis(isTeam1 ? 90 : -90, Vector3.up);
                    player.AddComponent<Rigidbody>();
                    var box = player.AddComponent<BoxCollider>();
                    // The turn maps local z to world x (to -x on the computer's side), so this
                    // offset puts the box back on the slot center: 0.21 - 0.21 = 0.
                    box.center = new Vector3(0, 0, -0.21f);
                    // After the turn the box is 0.3 across the table and 0.2 along it.
                    box.size = new Vector3(0.2f, 1, 0.3f);
                }
            }
        }

        private static Rigidbody sideWall(string name, float x)
        {
            var wall = new GameObject(name);
            wall.transform.position = new Vector3(x, BALL_RADIUS, 0);
            wall.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2 * TABLE_HALF_Z + 2);
            // Every joint's connectedBody is the left wall's body. With no velocity, the wall
            // never moves in the physics step.
            return wall.AddComponent<Rigidbody>();
        }

        private static void endWall(string name, float along, int side)
        {
            var wall = new GameObject(name);
            wall.transform.position = new Vector3(0, BALL_RADIUS, 0);
            wall.transform.rotation = Quaternion.AngleAxis(-120, new Vector3(1, 1, 1));
            var box = wall.AddComponent<BoxCollider>();
            // Side 1 or -1 picks the half across the table, and (1.2 + 3) / 2 = 2.1 is the middle
            // of the wall between the gate and the side.
            box.center = new Vector3(along, side * (GATE_HALF + TABLE_HALF_X) / 2, 0);
            box.size = new Vector3(1, TABLE_HALF_X - GATE_HALF, 1);
        }

        #endregion

        #region Menus

        private static void buildMenus()
        {
            panel("MainMenu", "MainMenu_Play", "MainMenu_Tutorial", "MainMenu_Rate", "MainMenu_Settings", "MainMenu_RemoveAd",
                "MainMenu_Sound", "MainMenu_PlayStyle", "MainMenu_Camera");
            // The tutorial panels have only a label and no tappable items.
            label(panel("Tutorial1Menu"), "HOW TO PLAY 1/2");
            label(panel("Tutorial2Menu"), "HOW TO PLAY 2/2");
            panel("SettingsMenu", "SettingsMenu_Back", "SettingsMenu_MoveMinus", "SettingsMenu_MoveText", "SettingsMenu_MovePlus",
                "SettingsMenu_TiltMinus", "SettingsMenu_TiltText", "SettingsMenu_TiltPlus");
            panel("GameMenu", "GameMenu_Back");
            label(panel("GameMenuGoal"), "GOAL!");
            panel("PauseMenu", "PauseMenu_Back", "PauseMenu_Play", "PauseMenu_Sound");
            panel("RateMenu", "RateMenu_Yes", "RateMenu_No");
            panel("ArcadeModeMenu", "ArcadeModeMenu_Level_0", "ArcadeModeMenu_Back", "ArcadeModeMenu_Play");
            panel("ArcadeModeMenuStart", "ArcadeModeMenuStart_Level", "ArcadeModeMenuStart_OpponentSkills", "ArcadeModeMenuStart_OpponentSpeed",
                "ArcadeModeMenuStart_Stars", "ArcadeModeMenuStart_Back", "ArcadeModeMenuStart_Sound", "ArcadeModeMenuStart_Play");
            panel("ArcadeModeMenuFinish", "ArcadeModeMenuFinish_Back", "ArcadeModeMenuFinish_Level", "ArcadeModeMenuFinish_Text",
                "ArcadeModeMenuFinish_Next", "ArcadeModeMenuFinish_Repeat");
            panel("ClassicModeMenuStart", "ClassicModeMenuStart_Mode", "ClassicModeMenuStart_Back", "ClassicModeMenuStart_Sound",
                "ClassicModeMenuStart_Play");
            var finish = panel("ClassicModeMenuFinish", "ClassicModeMenuFinish_Text", "ClassicModeMenuFinish_Back", "ClassicModeMenuFinish_Sound",
                "ClassicModeMenuFinish_Repeat");
            foreach (string level in new[] { "Beginner", "Advanced", "Master", "Expert", "God" })
            {
                foreach (string suffix in new[] { "Text", "T1", "T2" })
                {
                    // The indexes go on after the four items already made, from 4 up to 18, so the
                    // last item sits at z = 4 - 0.6 * 18 = -6.8.
                    item(finish, "ClassicModeMenuFinish_" + level + suffix, finish.transform.childCount);
                }
            }
        }

        /// <summary>
        /// A panel below the camera, its items one under another.
        /// </summary>
        private static GameObject panel(string name, params string[] items)
        {
            var go = new GameObject(name);
            // Every panel is placed at the same spot.
            go.transform.position = new Vector3(0, MENU_HEIGHT, 0);
            for (int i = 0; i < items.Length; i++)
            {
                item(go, items[i], i);
            }
            return go;
        }

        /// <summary>
        /// A flat button facing the camera: Front and Back faces, a Text unless it only shows a
        /// material, a collider to be tapped, and the behaviour that flips it.
        /// </summary>
        private static void item(GameObject parent, string name, int index)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            // Items go 0.6 apart down the panel, from z = 4 for index 0 to -0.2 for index 7.
            go.transform.localPosition = new Vector3(0, 0, 4 - 0.6f * index);
            // The Resources stub caches by type and path, so every face shares one material. The
            // material is null if no such file is found.
            var material = Resources.Load<Material>("Materials/Button_120x120_Material");
            face(go, "Front", 0.01f).AddComponent<Renderer>().material = material;
            face(go, "Back", -0.01f).AddComponent<Renderer>().material = material;
            if (!name.EndsWith("_Sound") && !name.EndsWith("_Stars"))
            {
                // The text is the part after the last underscore, with a trailing Text removed.
                // SettingsMenu_MoveText shows MOVE, ArcadeModeMenu_Level_0 shows 0, and a bare
                // Text stays TEXT because of the length check.
                string text = name.Substring(name.LastIndexOf('_') + 1);
                label(go, (text.Length > 4 && text.EndsWith("Text") ? text.Substring(0, text.Length - 4) : text).ToUpperInvariant());
            }
            // A flat tappable box, 1 wide and 0.5 deep, only 0.02 thick.
            go.AddComponent<BoxCollider>().size = new Vector3(1, 0.02f, 0.5f);
            go.AddComponent<MenuItemRotateOnClick>();
        }

        private static GameObject face(GameObject parent, string name, float y)
        {
            var go = new GameObject(name);
            go.transform.parent = parent.transform;
            // Front sits at +0.01 and Back at -0.01 on either side of the item.
            go.transform.localPosition = new Vector3(0, y, 0);
            return go;
        }

        private static void label(GameObject parent, string text)
        {
            // The label is a child named Text, the name Engine's show looks for.
            var textMesh = face(parent, "Text", 0.01f).AddComponent<TextMesh>();
            textMesh.text = text;
            textMesh.color = Color.black;
        }

        #endregion
    }
}
