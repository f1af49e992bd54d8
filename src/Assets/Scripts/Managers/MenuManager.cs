/*
 * Runs the game's menu screens as a two-field state machine. A caller picks a destination with
 * SetTargetState, and each FixedUpdate call then runs one tick of the animation that leads there.
 * FixedUpdate dispatches on TargetState to a handler, which reads State to see which leg of the
 * route it is on, advances that leg, and writes the next Transition_* value or, at the end,
 * TargetState itself. Legs either slide MenuItemEntity arrays sideways with a per-item delay or
 * move the rods held by RodsManager, and all legs share one step counter, one direction flag and
 * one target offset. Awake must run first, because it builds the item arrays that the handlers and
 * GetArcadeModeMenuItemBy read.
 */
using Assets.Scripts.Entities;
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Settings;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// A single lazily created instance that holds the menu state. It has no base class, so Awake,
    /// Update and FixedUpdate are ordinary methods that run only when other code calls them; the
    /// Unity engine invokes none of them itself.
    /// </summary>
    public class MenuManager
    {
        #region Constants

        /// <summary>
        /// Distance in world X units by which a menu is pushed off its resting place. Slide-ins
        /// start at InitialPosition.x plus or minus this value, and slide-outs end there. At a step
        /// of 1 per tick, one item needs 8 ticks to cover it.
        /// </summary>
        private const float HORIZONTAL_INDENT = 8f;

        /// <summary>
        /// Per-tick X step and per-item start delay for ordinary menus. The delay is measured in
        /// increments of _stepsCounter, which grows by the number of items on every processMovement
        /// call, so the delay in ticks gets shorter as a menu gets more items.
        /// </summary>
        private const float DEFAULT_HORIZONTAL_STEP = 1f;
        private const int DEFAULT_STEPS_SHIFT = 30;
        /// <summary>
        /// Same pair for the Arcade Mode level grid, with a longer stagger.
        /// ARCADE_MODE_HORIZONTAL_STEP is also the rods' target linear position in
        /// setupRodMovementFromInside and the argument to MoveRodsWithExtendedLimit in
        /// setupRodMovementFromOutside, and ARCADE_MODE_STEPS_SHIFT is the rod stagger in
        /// processRodMovement.
        /// </summary>
        private const float ARCADE_MODE_HORIZONTAL_STEP = 1f;
        private const int ARCADE_MODE_STEPS_SHIFT = 40;

        #endregion

        #region Singleton

        private static MenuManager _inst;

        /// <summary>
        /// Creates the instance on first access. Together with the private constructor, this makes
        /// Inst the only source of the manager.
        /// </summary>
        public static MenuManager Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new MenuManager();
                }
                return _inst;
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Stage actually reached. It is either a settled screen such as MainMenu or a Transition_*
        /// value naming a leg in progress. FixedUpdate does nothing while it equals TargetState.
        /// </summary>
        private MenuManagerState _state;
        public MenuManagerState State { get { return _state; } private set { _state = value; } }

        /// <summary>
        /// Screen the manager is heading to. Only SetTargetState changes it, and it stays fixed for
        /// the whole transition. That is how FixedUpdate keeps calling the same handler until the
        /// handler finally copies the value into State.
        /// </summary>
        private MenuManagerState _targetState;
        public MenuManagerState TargetState { get { return _targetState; } private set { _targetState = value; } }

        /// <summary>
        /// Shared by processMovement and processRodMovement. It gets one increment per item or rod
        /// visited per call and is compared against per-index delays to stagger the starts. Every
        /// setup method zeroes it, so only one animation can be in progress at a time.
        /// </summary>
        private int _stepsCounter;
        /// <summary>
        /// True when the current leg moves toward smaller X, or toward a smaller rod linear
        /// position.
        /// </summary>
        private bool _leftMovement;
        /// <summary>
        /// For item slides, this is an offset added to each item's InitialPosition.x. For rod
        /// moves, it is the absolute linear position the rods stop at.
        /// </summary>
        private float _targetPositionX;

        /// <summary>
        /// Item arrays built in initializeMenuItems. A menu with several children gets one entity
        /// per child, so the children slide with staggered starts. The other menus wrap only their
        /// root, which then slides as one piece.
        /// </summary>
        public MenuItemEntity[] MainMenuItems { get; private set; }
        public MenuItemEntity[] Tutorial1MenuItems { get; private set; }
        public MenuItemEntity[] Tutorial2MenuItems { get; private set; }
        public MenuItemEntity[] SettingsMenuItems { get; private set; }
        public MenuItemEntity[] GameMenuItems { get; private set; }
        public MenuItemEntity[] GameMenuGoalItems { get; private set; }
        public MenuItemEntity[] PauseMenuItems { get; private set; }
        public MenuItemEntity[] ArcadeModeMenuItems { get; private set; }
        public MenuItemEntity[] ArcadeModeMenuStartItems { get; private set; }
        public MenuItemEntity[] ArcadeModeMenuFinishItems { get; private set; }
        public MenuItemEntity[] ClassicModeMenuStartItems { get; private set; }
        public MenuItemEntity[] ClassicModeMenuFinishItems { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Private, so that Inst is the only way to obtain the manager.
        /// </summary>
        private MenuManager()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Startup entry point. It must run before the first FixedUpdate, because the handlers
        /// index the arrays that initializeMenuItems builds here.
        /// </summary>
        public void Awake()
        {
            initializeMenuItems();

            // IncrementLaunchesAmount runs before the test below, so the value tested is the one
            // it leaves. For example, a value of 3 gives 3 % 3 == 0 and sends an unrated player to
            // RateMenu, while 4 leads to MainMenu.
            StoredSettings.Inst.IncrementLaunchesAmount();
            // The LaunchesAmount > 0 check keeps a count of 0, for which 0 % 3 is also 0, from
            // opening the rate screen.
            if (StoredSettings.Inst.IsRated == false && StoredSettings.Inst.LaunchesAmount > 0 && StoredSettings.Inst.LaunchesAmount % 3 == 0)
            {
                // Если игрок ещё не оценил игру в магазине, каждый третий запуск даем ему шанс дополнительно оценить
                SetTargetState(MenuManagerState.RateMenu, MenuManagerState.None);
            }
            else
            {
                // None as the current state selects the first branch of handleMainMenu, which
                // slides the main menu in from the right with no exit leg. handleRateMenu likewise
                // ignores State.
                SetTargetState(MenuManagerState.MainMenu, MenuManagerState.None);
            }
            // Hides every menu now. The chosen screen is activated only when FixedUpdate runs its
            // handler, so no menu is active between this call and that first tick.
            setActiveFalseForAllMenus();
        }

        /// <summary>
        /// Per-frame input for screens that are left with a single click anywhere. IsState requires
        /// State and TargetState to match, so clicks during a transition are ignored.
        /// SetTargetState only records the route, and the animation starts in the next FixedUpdate.
        /// </summary>
        public void Update()
        {
            if (IsState(MenuManagerState.GameMenuGoal) == true)
            {
                if (Input.GetMouseButtonDown(0) == true)
                {
                    // Resets the balls before returning to play. Passing GameMenuGoal as the
                    // current state selects handleGameMenu's instant branch, which drops the goal
                    // overlay and keeps the game screen.
                    BallsManager.Inst.ResetBalls(true, true);
                    SetTargetState(MenuManagerState.GameMenu, MenuManagerState.GameMenuGoal);
                }
            }
            else if (IsState(MenuManagerState.Tutorial1Menu) == true)
            {
                if (Input.GetMouseButtonDown(0) == true)
                {
                    // Both tutorial screens advance on a click with the same kick sound. The first
                    // leads to the second, and the second leads back to the main menu.
                    SoundManager.Inst.Play(SoundType.Kick, 1f, false);
                    SetTargetState(MenuManagerState.Tutorial2Menu, MenuManagerState.Tutorial1Menu);
                }
            }
            else if (IsState(MenuManagerState.Tutorial2Menu) == true)
            {
                if (Input.GetMouseButtonDown(0) == true)
                {
                    SoundManager.Inst.Play(SoundType.Kick, 1f, false);
                    SetTargetState(MenuManagerState.MainMenu, MenuManagerState.Tutorial2Menu);
                }
            }
        }

        /// <summary>
        /// Runs one tick of the current transition. The handler is chosen by TargetState alone;
        /// each handler then checks State, so one handler serves every route into its screen. A
        /// TargetState with no branch here, such as None or a Transition_* value, leaves the
        /// manager idle.
        /// </summary>
        public void FixedUpdate()
        {
            // Settled: the last leg of a transition copied TargetState into State, or
            // SetTargetState set both to the same value.
            if (TargetState == State)
            {
                return;
            }

            if (TargetState == MenuManagerState.MainMenu)
            {
                handleMainMenu();
            }
            else if (TargetState == MenuManagerState.Tutorial1Menu)
            {
                handleTutorial1Menu();
            }
            else if (TargetState == MenuManagerState.Tutorial2Menu)
            {
                handleTutorial2Menu();
            }
            else if (TargetState == MenuManagerState.SettingsMenu)
            {
                handleSettingsMenu();
            }
            else if (TargetState == MenuManagerState.GameMenu)
            {
                handleGameMenu();
            }
            else if (TargetState == MenuManagerState.GameMenuGoal)
            {
                handleGameMenuGoal();
            }
            else if (TargetState == MenuManagerState.PauseMenu)
            {
                handlePauseMenu();
            }
            else if (TargetState == MenuManagerState.RateMenu)
            {
                handleRateMenu();
            }
            else if (TargetState == MenuManagerState.ArcadeModeMenu)
            {
                handleArcadeModeMenu();
            }
            else if (TargetState == MenuManagerState.ArcadeModeMenuStart)
            {
                handleArcadeModeMenuStart();
            }
            else if (TargetState == MenuManagerState.ArcadeModeMenuFinish)
            {
                handleArcadeModeMenuFinish();
            }
            else if (TargetState == MenuManagerState.ClassicModeMenuStart)
            {
                handleClassicModeMenuStart();
            }
            else if (TargetState == MenuManagerState.ClassicModeMenuFinish)
            {
                handleClassicModeMenuFinish();
            }
        }

        /// <summary>
        /// True only once a transition has finished. During a transition, State holds a
        /// Transition_* value or the name of the screen being left. For example, IsState(MainMenu)
        /// stays false until the main menu has finished sliding in.
        /// </summary>
        public bool IsState(MenuManagerState state)
        {
            return State == state && TargetState == state;
        }

        /// <summary>
        /// Starts a transition. currentState must name the screen being left, or None at startup,
        /// because each handler picks its route by matching State against those names. A value with
        /// no matching branch makes the handler do nothing on every tick. Calling this
        /// mid-transition overwrites State, so the running sequence stops wherever its items or
        /// rods have got to.
        /// </summary>
        public void SetTargetState(MenuManagerState targetState, MenuManagerState currentState)
        {
            TargetState = targetState;
            State = currentState;
        }

        /// <summary>
        /// Получение элемента меню игрового режима Arcade Mode по его игровому объекту
        /// </summary>
        public MenuItemEntity GetArcadeModeMenuItemBy(GameObject gameObject)
        {
            if (gameObject == null)
            {
                throw new ArgumentNullException("gameObject");
            }

            // Linear search over ArcadeModeMenuItems, which holds the level buttons followed by
            // Back and Play. The array is set in Awake, so it must have run before this is called.
            for (int i = 0; i < ArcadeModeMenuItems.Length; i++)
            {
                MenuItemEntity entity = ArcadeModeMenuItems[i];
                if (entity.GameObject == gameObject)
                {
                    return entity;
                }
            }

            // When no entity wraps the given object, the caller gets null rather than an
            // exception.
            return null;
        }

        #endregion

        #region SetActive

        /// <summary>
        /// Each SetActive_* method activates the menu root first and then asks selected children to
        /// refresh through SendMessage. Unity does not deliver messages to inactive objects, so
        /// this order is needed.
        /// </summary>
        public void SetActive_MainMenu()
        {
            GameObjectsCache.Inst.MainMenu.SetActive(true);
            // SendMessage calls UpdateMenuItemContent by name on every component of the target
            // that defines it, so the sound item re-runs that method each time the menu is shown.
            GameObjectsCache.Inst.MainMenu_Sound.SendMessage("UpdateMenuItemContent");
        }

        public void SetActive_PauseMenu()
        {
            GameObjectsCache.Inst.PauseMenu.SetActive(true);
            GameObjectsCache.Inst.PauseMenu_Sound.SendMessage("UpdateMenuItemContent");
        }

        /// <summary>
        /// Used when coming from both ArcadeModeMenu and ArcadeModeMenuFinish, so the level,
        /// opponent, stars and sound items are refreshed on every entry to the start screen.
        /// </summary>
        public void SetActive_ArcadeModeMenuStart()
        {
            GameObjectsCache.Inst.ArcadeModeMenuStart.SetActive(true);

            GameObjectsCache.Inst.ArcadeModeMenuStart_Level.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ArcadeModeMenuStart_OpponentSkills.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ArcadeModeMenuStart_OpponentSpeed.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ArcadeModeMenuStart_Stars.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ArcadeModeMenuStart_Sound.SendMessage("UpdateMenuItemContent");
        }

        /// <summary>
        /// Shown without a slide, from handleArcadeModeMenuFinish. Refreshes the level and text
        /// items after the root is active.
        /// </summary>
        public void SetActive_ArcadeModeMenuFinish()
        {
            GameObjectsCache.Inst.ArcadeModeMenuFinish.SetActive(true);
            GameObjectsCache.Inst.ArcadeModeMenuFinish_Level.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ArcadeModeMenuFinish_Text.SendMessage("UpdateMenuItemContent");
        }

        /// <summary>
        /// Chooses one material per level button from the stored progress and applies it to the
        /// button's Front and Back children. The rules apply in order: a level above
        /// ArcadeMode_MaxPlayedLevel is locked; a level with non-negative progress shows its star
        /// count, in the Current variant when it is the level to play; a level with negative
        /// progress shows the plain Current material when selected and the plain button material
        /// otherwise.
        /// </summary>
        public void UpdateArcadeModeMenuItemsMaterials()
        {
            for (int i = 0; i < ArcadeModeMenuItems.Length; i++)
            {
                MenuItemEntity entity = ArcadeModeMenuItems[i];
                // Entries with a negative LevelIndex are left untouched. Only the level buttons
                // get a LevelIndex, which initializeMenuItems sets.
                if (entity.LevelIndex < 0)
                {
                    continue;
                }

                // Both children must exist. FindChild returns null for a missing name, and reading
                // .gameObject from null then throws.
                GameObject frontGameObject = entity.GameObject.transform.FindChild("Front").gameObject;
                GameObject backGameObject = entity.GameObject.transform.FindChild("Back").gameObject;
                Material material;
                // Example: with ArcadeMode_MaxPlayedLevel at 4, indices 0 to 4 are open and index
                // 5 gets the locked material, whatever its stored progress.
                if (entity.LevelIndex > StoredSettings.Inst.ArcadeMode_MaxPlayedLevel)
                {
                    material = GameObjectsCache.Inst.Material_Button_ArcadeMode_Locked;
                }
                else if (StoredSettings.Inst.ArcadeMode_LevelsProgress[entity.LevelIndex] >= 0)
                {
                    Material starMaterial;
                    Material starCurrentMaterial;
                    // Example: progress 2 on level 3 while ArcadeMode_LevelToPlay is 3 gives
                    // Star2Current. The same level gives Star2 when another level is selected.
                    switch (StoredSettings.Inst.ArcadeMode_LevelsProgress[entity.LevelIndex])
                    {
                        case 1:
                            starMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star1;
                            starCurrentMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star1Current;
                            break;
                        case 2:
                            starMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star2;
                            starCurrentMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star2Current;
                            break;
                        case 3:
                            starMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star3;
                            starCurrentMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star3Current;
                            break;
                        // Covers a count of 0 and any count above 3; both show as Star0.
                        default:
                            starMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star0;
                            starCurrentMaterial = GameObjectsCache.Inst.Material_Button_ArcadeMode_Star0Current;
                            break;
                    }
                    material = StoredSettings.Inst.ArcadeMode_LevelToPlay == i ? starCurrentMaterial : starMaterial;
                }
                else if (StoredSettings.Inst.ArcadeMode_LevelToPlay == i)
                {
                    material = GameObjectsCache.Inst.Material_Button_ArcadeMode_Current;
                }
                else
                {
                    // Negative progress and not selected gives the neutral button material.
                    material = GameObjectsCache.Inst.Material_Button_120x120;
                }

                frontGameObject.renderer.material = material;
                backGameObject.renderer.material = material;
            }
        }

        /// <summary>
        /// Refreshes the mode and sound items. Entered both from the main menu and from
        /// ClassicModeMenuFinish.
        /// </summary>
        public void SetActive_ClassicModeMenuStart()
        {
            GameObjectsCache.Inst.ClassicModeMenuStart.SetActive(true);
            GameObjectsCache.Inst.ClassicModeMenuStart_Mode.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuStart_Sound.SendMessage("UpdateMenuItemContent");
        }

        /// <summary>
        /// Shown without a slide, from handleClassicModeMenuFinish. After the root is active, it
        /// refreshes the text and sound items, then the text item and the two T items for each of
        /// the five tiers from Beginner to God.
        /// </summary>
        public void SetActive_ClassicModeMenuFinish()
        {
            GameObjectsCache.Inst.ClassicModeMenuFinish.SetActive(true);
            GameObjectsCache.Inst.ClassicModeMenuFinish_Text.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_Sound.SendMessage("UpdateMenuItemContent");

            GameObjectsCache.Inst.ClassicModeMenuFinish_BeginnerText.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_BeginnerT1.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_BeginnerT2.SendMessage("UpdateMenuItemContent");

            GameObjectsCache.Inst.ClassicModeMenuFinish_AdvancedText.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_AdvancedT1.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_AdvancedT2.SendMessage("UpdateMenuItemContent");

            GameObjectsCache.Inst.ClassicModeMenuFinish_MasterText.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_MasterT1.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_MasterT2.SendMessage("UpdateMenuItemContent");

            GameObjectsCache.Inst.ClassicModeMenuFinish_ExpertText.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_ExpertT1.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_ExpertT2.SendMessage("UpdateMenuItemContent");

            GameObjectsCache.Inst.ClassicModeMenuFinish_GodText.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_GodT1.SendMessage("UpdateMenuItemContent");
            GameObjectsCache.Inst.ClassicModeMenuFinish_GodT2.SendMessage("UpdateMenuItemContent");
        }

        #endregion

        #region Menu items

        /// <summary>
        /// Wraps the cached GameObjects in MenuItemEntity arrays, one array per screen.
        /// processMovement later moves each entity relative to its InitialPosition. Called from
        /// Awake.
        /// </summary>
        private void initializeMenuItems()
        {
            List<MenuItemEntity> mainMenuEntityList = new List<MenuItemEntity>();
            // One entity per child, in the order MainMenuChilds yields them. That order sets the
            // stagger, because child i waits for a delay proportional to i.
            foreach (GameObject gameObject in GameObjectsCache.Inst.MainMenuChilds)
            {
                mainMenuEntityList.Add(new MenuItemEntity(gameObject));
            }
            MainMenuItems = mainMenuEntityList.ToArray();

            // Single-entity arrays: the whole menu root slides as one item, so no stagger applies.
            Tutorial1MenuItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.Tutorial1Menu) };
            Tutorial2MenuItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.Tutorial2Menu) };
            SettingsMenuItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.SettingsMenu) };

            List<MenuItemEntity> gameMenuEntityList = new List<MenuItemEntity>();
            foreach (GameObject gameObject in GameObjectsCache.Inst.GameMenuChilds)
            {
                gameMenuEntityList.Add(new MenuItemEntity(gameObject));
            }
            GameMenuItems = gameMenuEntityList.ToArray();

            GameMenuGoalItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.GameMenuGoal) };
            PauseMenuItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.PauseMenu) };

            List<MenuItemEntity> arcadeModeMenuEntityList = new List<MenuItemEntity>();
            // Level buttons come first with LevelIndex equal to their array index.
            // UpdateArcadeModeMenuItemsMaterials depends on this when it compares against i.
            for (int i = 0; i < GameObjectsCache.Inst.ArcadeModeMenu_Levels.Length; i++)
            {
                MenuItemEntity entity = new MenuItemEntity(GameObjectsCache.Inst.ArcadeModeMenu_Levels[i]);
                entity.LevelIndex = i;
                arcadeModeMenuEntityList.Add(entity);
            }
            // Back and Play come after all the levels, so they get the largest delays and arrive
            // last.
            arcadeModeMenuEntityList.Add(new MenuItemEntity(GameObjectsCache.Inst.ArcadeModeMenu_Back));
            arcadeModeMenuEntityList.Add(new MenuItemEntity(GameObjectsCache.Inst.ArcadeModeMenu_Play));

            ArcadeModeMenuItems = arcadeModeMenuEntityList.ToArray();
            // Applies materials at once so the buttons match saved progress. The arcade handlers
            // repeat the call each time the level grid is shown again.
            UpdateArcadeModeMenuItemsMaterials();

            ArcadeModeMenuStartItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.ArcadeModeMenuStart) };
            ArcadeModeMenuFinishItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.ArcadeModeMenuFinish) };

            ClassicModeMenuStartItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.ClassicModeMenuStart) };
            ClassicModeMenuFinishItems = new MenuItemEntity[] { new MenuItemEntity(GameObjectsCache.Inst.ClassicModeMenuFinish) };
        }

        /// <summary>
        /// Deactivates all thirteen menu roots. Every leg that swaps screens calls this before
        /// activating the next menu, so only the menus activated afterwards remain active.
        /// </summary>
        private void setActiveFalseForAllMenus()
        {
            GameObjectsCache.Inst.MainMenu.SetActive(false);
            GameObjectsCache.Inst.Tutorial1Menu.SetActive(false);
            GameObjectsCache.Inst.Tutorial2Menu.SetActive(false);
            GameObjectsCache.Inst.SettingsMenu.SetActive(false);
            GameObjectsCache.Inst.GameMenu.SetActive(false);
            GameObjectsCache.Inst.GameMenuGoal.SetActive(false);
            GameObjectsCache.Inst.PauseMenu.SetActive(false);
            GameObjectsCache.Inst.RateMenu.SetActive(false);
            GameObjectsCache.Inst.ArcadeModeMenu.SetActive(false);
            GameObjectsCache.Inst.ArcadeModeMenuStart.SetActive(false);
            GameObjectsCache.Inst.ArcadeModeMenuFinish.SetActive(false);
            GameObjectsCache.Inst.ClassicModeMenuStart.SetActive(false);
            GameObjectsCache.Inst.ClassicModeMenuFinish.SetActive(false);
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Covers every route into the main menu. Settings, Pause, Arcade and both Classic screens
        /// slide out to the right, and the main menu then enters from the left. The tutorial slides
        /// out left, and the main menu enters from the right. Startup and the rate screen skip the
        /// exit leg. The Pause and Classic routes add a rod leg between the two slides.
        /// </summary>
        private void handleMainMenu()
        {
            // Переход МЕНЮ => ГЛАВНОЕ МЕНЮ
            if (State == MenuManagerState.None || State == MenuManagerState.RateMenu)
            {
                // No exit leg here. Every menu is hidden at once, the main menu items are placed
                // HORIZONTAL_INDENT to the right, and then the menu is activated.
                setActiveFalseForAllMenus();
                setupMovementFromRight(MainMenuItems);
                GameObjectsCache.Inst.MainMenu.SetActive(true);
                State = MenuManagerState.Transition_None_MainMenu;
            }
            else if (State == MenuManagerState.Transition_None_MainMenu)
            {
                // processMovement returns true only on the tick when every item has reached its
                // resting X. State then becomes TargetState, and FixedUpdate stops calling this
                // handler.
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход ОБУЧЕНИЕ => ГЛАВНОЕ МЕНЮ
            else if (State == MenuManagerState.Tutorial2Menu)
            {
                // setupMovementToLeft moves no items; it only sets the direction and target. The
                // next tick's processMovement starts sliding Tutorial2MenuItems from wherever they
                // are.
                setupMovementToLeft();
                State = MenuManagerState.Transition_Tutorial2Menu_MainMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_Tutorial2Menu_MainMenu_Step1)
            {
                if (processMovement(Tutorial2MenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    // Exit finished: hide everything, place the main menu items off to the right,
                    // and show the menu with refreshed content. The slide-in runs on the following
                    // ticks.
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(MainMenuItems);
                    SetActive_MainMenu();
                    State = MenuManagerState.Transition_Tutorial2Menu_MainMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_Tutorial2Menu_MainMenu_Step2)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход НАСТРОЙКИ => ГЛАВНОЕ МЕНЮ
            else if (State == MenuManagerState.SettingsMenu)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_SettingsMenu_MainMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_SettingsMenu_MainMenu_Step1)
            {
                if (processMovement(SettingsMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    // Entering from the left mirrors the settings screen's exit to the right.
                    setupMovementFromLeft(MainMenuItems);
                    SetActive_MainMenu();
                    State = MenuManagerState.Transition_SettingsMenu_MainMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_SettingsMenu_MainMenu_Step2)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход ПАУЗА => ГЛАВНОЕ МЕНЮ
            else if (State == MenuManagerState.PauseMenu)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_PauseMenu_MainMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_PauseMenu_MainMenu_Step1)
            {
                if (processMovement(PauseMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    // Between the two slides the rods move. setupRodMovementFromInside sets an
                    // increasing move toward ARCADE_MODE_HORIZONTAL_STEP, and processRodMovement
                    // advances it each tick.
                    setupRodMovementFromInside();
                    State = MenuManagerState.Transition_PauseMenu_MainMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_PauseMenu_MainMenu_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    // The main menu is placed and shown only after every rod has reached its
                    // target.
                    setupMovementFromLeft(MainMenuItems);
                    SetActive_MainMenu();
                    State = MenuManagerState.Transition_PauseMenu_MainMenu_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_PauseMenu_MainMenu_Step3)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ ARCADE MODE => ГЛАВНОЕ МЕНЮ
            else if (State == MenuManagerState.ArcadeModeMenu)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_ArcadeModeMenu_MainMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenu_MainMenu_Step1)
            {
                // The arcade level grid leaves with its own longer stagger,
                // ARCADE_MODE_STEPS_SHIFT, while the main menu enters with the default values.
                if (processMovement(ArcadeModeMenuItems, ARCADE_MODE_HORIZONTAL_STEP, ARCADE_MODE_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromLeft(MainMenuItems);
                    SetActive_MainMenu();
                    State = MenuManagerState.Transition_ArcadeModeMenu_MainMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenu_MainMenu_Step2)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ CLASSIC MODE (Start) => ГЛАВНОЕ МЕНЮ
            else if (State == MenuManagerState.ClassicModeMenuStart)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_ClassicModeMenuStart_MainMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuStart_MainMenu_Step1)
            {
                if (processMovement(ClassicModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupRodMovementFromInside();
                    State = MenuManagerState.Transition_ClassicModeMenuStart_MainMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuStart_MainMenu_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromLeft(MainMenuItems);
                    SetActive_MainMenu();
                    State = MenuManagerState.Transition_ClassicModeMenuStart_MainMenu_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuStart_MainMenu_Step3)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ CLASSIC MODE (Finish) => ГЛАВНОЕ МЕНЮ
            else if (State == MenuManagerState.ClassicModeMenuFinish)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_ClassicModeMenuFinish_MainMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuFinish_MainMenu_Step1)
            {
                if (processMovement(ClassicModeMenuFinishItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupRodMovementFromInside();
                    State = MenuManagerState.Transition_ClassicModeMenuFinish_MainMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuFinish_MainMenu_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromLeft(MainMenuItems);
                    SetActive_MainMenu();
                    State = MenuManagerState.Transition_ClassicModeMenuFinish_MainMenu_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuFinish_MainMenu_Step3)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// The main menu slides out left and the first tutorial screen slides in from the right.
        /// setActiveFalseForAllMenus runs between the legs, so the main menu is inactive by the
        /// time the tutorial appears.
        /// </summary>
        private void handleTutorial1Menu()
        {
            // Переход ГЛАВНОЕ МЕНЮ => ОБУЧЕНИЕ #1
            if (State == MenuManagerState.MainMenu)
            {
                setupMovementToLeft();
                State = MenuManagerState.Transition_MainMenu_Tutorial1Menu_Step1;
            }
            else if (State == MenuManagerState.Transition_MainMenu_Tutorial1Menu_Step1)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(Tutorial1MenuItems);
                    GameObjectsCache.Inst.Tutorial1Menu.SetActive(true);
                    State = MenuManagerState.Transition_MainMenu_Tutorial1Menu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_MainMenu_Tutorial1Menu_Step2)
            {
                if (processMovement(Tutorial1MenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// Same two-leg pattern from the first tutorial screen to the second. The second screen's
        /// exit back to the main menu is handled in handleMainMenu.
        /// </summary>
        private void handleTutorial2Menu()
        {
            // Переход ОБУЧЕНИЕ #1 => ОБУЧЕНИЕ #2
            if (State == MenuManagerState.Tutorial1Menu)
            {
                setupMovementToLeft();
                State = MenuManagerState.Transition_Tutorial1Menu_Tutorial2Menu_Step1;
            }
            else if (State == MenuManagerState.Transition_Tutorial1Menu_Tutorial2Menu_Step1)
            {
                if (processMovement(Tutorial1MenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(Tutorial2MenuItems);
                    GameObjectsCache.Inst.Tutorial2Menu.SetActive(true);
                    State = MenuManagerState.Transition_Tutorial1Menu_Tutorial2Menu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_Tutorial1Menu_Tutorial2Menu_Step2)
            {
                if (processMovement(Tutorial2MenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// The main menu slides out left and the settings screen slides in from the right.
        /// </summary>
        private void handleSettingsMenu()
        {
            // Переход ГЛАВНОЕ МЕНЮ => НАСТРОЙКИ
            if (State == MenuManagerState.MainMenu)
            {
                setupMovementToLeft();
                State = MenuManagerState.Transition_MainMenu_SettingsMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_MainMenu_SettingsMenu_Step1)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(SettingsMenuItems);

                    GameObjectsCache.Inst.SettingsMenu.SetActive(true);
                    // The settings text items are refreshed after the menu root is active, in the
                    // same order the SetActive_* methods use.
                    GameObjectsCache.Inst.SettingsMenu_MoveText.SendMessage("UpdateMenuItemContent");
                    GameObjectsCache.Inst.SettingsMenu_TiltText.SendMessage("UpdateMenuItemContent");

                    State = MenuManagerState.Transition_MainMenu_SettingsMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_MainMenu_SettingsMenu_Step2)
            {
                if (processMovement(SettingsMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// Covers every route into the game screen: out of pause, back from the goal overlay, and
        /// from the start screens of both modes. Every animated route sends the old screen left and
        /// brings the game items in from the right.
        /// </summary>
        private void handleGameMenu()
        {
            // Переход ПАУЗА => ИГРА
            if (State == MenuManagerState.PauseMenu)
            {
                setupMovementToLeft();
                State = MenuManagerState.Transition_PauseMenu_GameMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_PauseMenu_GameMenu_Step1)
            {
                if (processMovement(PauseMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(GameMenuItems);
                    GameObjectsCache.Inst.GameMenu.SetActive(true);
                    State = MenuManagerState.Transition_PauseMenu_GameMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_PauseMenu_GameMenu_Step2)
            {
                if (processMovement(GameMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход ИГРА => SHOW GOAL => ИГРА
            else if (State == MenuManagerState.GameMenuGoal)
            {
                // Closing the goal overlay needs no animation. All menus are hidden, the game
                // screen is reactivated, and the state settles in the same tick.
                setActiveFalseForAllMenus();
                GameObjectsCache.Inst.GameMenu.SetActive(true);
                State = TargetState;
            }

            // Переход РЕЖИМ ARCADE MODE (Start) => ИГРА
            else if (State == MenuManagerState.ArcadeModeMenuStart)
            {
                setupMovementToLeft();
                State = MenuManagerState.Transition_ArcadeModeMenuStart_GameMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuStart_GameMenu_Step1)
            {
                if (processMovement(ArcadeModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(GameMenuItems);
                    GameObjectsCache.Inst.GameMenu.SetActive(true);
                    State = MenuManagerState.Transition_ArcadeModeMenuStart_GameMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuStart_GameMenu_Step2)
            {
                if (processMovement(GameMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ CLASSIC MODE (Start) => ИГРА
            else if (State == MenuManagerState.ClassicModeMenuStart)
            {
                setupMovementToLeft();
                State = MenuManagerState.Transition_ClassicModeMenuStart_GameMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuStart_GameMenu_Step1)
            {
                if (processMovement(ClassicModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(GameMenuItems);
                    GameObjectsCache.Inst.GameMenu.SetActive(true);
                    State = MenuManagerState.Transition_ClassicModeMenuStart_GameMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuStart_GameMenu_Step2)
            {
                if (processMovement(GameMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// Показать игроку экран гола поверх игры
        /// </summary>
        private void handleGameMenuGoal()
        {
            // Reachable only from the game screen; from any other State this handler does nothing.
            // GameMenu and GameMenuGoal are both left active, so the overlay sits over the game
            // until Update sees a click.
            if (State == MenuManagerState.GameMenu)
            {
                setActiveFalseForAllMenus();
                GameObjectsCache.Inst.GameMenu.SetActive(true);
                GameObjectsCache.Inst.GameMenuGoal.SetActive(true);
                State = TargetState;
            }
        }

        /// <summary>
        /// The game items slide out right, then the pause menu comes in from the left with its
        /// sound item refreshed through SetActive_PauseMenu.
        /// </summary>
        private void handlePauseMenu()
        {
            // Переход ИГРА => ПАУЗА
            if (State == MenuManagerState.GameMenu)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_GameMenu_PauseMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_GameMenu_PauseMenu_Step1)
            {
                if (processMovement(GameMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromLeft(PauseMenuItems);
                    SetActive_PauseMenu();
                    State = MenuManagerState.Transition_GameMenu_PauseMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_GameMenu_PauseMenu_Step2)
            {
                if (processMovement(PauseMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// Has no State check, so from any current state the rate screen replaces every menu within
        /// one tick. Leaving it goes through handleMainMenu's RateMenu branch, which has no exit
        /// leg.
        /// </summary>
        private void handleRateMenu()
        {
            // Переход МЕНЮ => РЕЙТИНГ
            setActiveFalseForAllMenus();
            GameObjectsCache.Inst.RateMenu.SetActive(true);
            State = TargetState;
        }

        /// <summary>
        /// Главный экран игрового режима Arcade Mode
        /// </summary>
        private void handleArcadeModeMenu()
        {
            // Переход ГЛАВНОЕ МЕНЮ => АРКАДНЫЙ РЕЖИМ
            if (State == MenuManagerState.MainMenu)
            {
                // From the main menu, the main menu leaves to the left and the grid enters from
                // the right. The other three routes return from Pause or from either Arcade
                // screen: the old screen leaves to the right, a rod leg runs, and the grid enters
                // from the left.
                setupMovementToLeft();
                State = MenuManagerState.Transition_MainMenu_ArcadeModeMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_MainMenu_ArcadeModeMenu_Step1)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(ArcadeModeMenuItems);

                    // Materials are recomputed before the grid is activated, so progress stored
                    // since the last showing appears on the buttons.
                    UpdateArcadeModeMenuItemsMaterials();
                    GameObjectsCache.Inst.ArcadeModeMenu.SetActive(true);
                    State = MenuManagerState.Transition_MainMenu_ArcadeModeMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_MainMenu_ArcadeModeMenu_Step2)
            {
                // The grid arrives with the arcade stagger. Example with 20 levels plus Back and
                // Play: the counter grows by 22 per tick, so the item at index 21 needs 21 * 40 =
                // 840, first sees it on tick 39 (22 * 39 = 858), and settles on tick 46.
                if (processMovement(ArcadeModeMenuItems, ARCADE_MODE_HORIZONTAL_STEP, ARCADE_MODE_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход ПАУЗА => АРКАДНЫЙ РЕЖИМ
            else if (State == MenuManagerState.PauseMenu)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_PauseMenu_ArcadeModeMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_PauseMenu_ArcadeModeMenu_Step1)
            {
                if (processMovement(PauseMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupRodMovementFromInside();
                    State = MenuManagerState.Transition_PauseMenu_ArcadeModeMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_PauseMenu_ArcadeModeMenu_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromLeft(ArcadeModeMenuItems);
                    UpdateArcadeModeMenuItemsMaterials();
                    GameObjectsCache.Inst.ArcadeModeMenu.SetActive(true);
                    State = MenuManagerState.Transition_PauseMenu_ArcadeModeMenu_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_PauseMenu_ArcadeModeMenu_Step3)
            {
                if (processMovement(ArcadeModeMenuItems, ARCADE_MODE_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ ARCADE MODE (Start) => АРКАДНЫЙ РЕЖИМ
            else if (State == MenuManagerState.ArcadeModeMenuStart)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step1)
            {
                if (processMovement(ArcadeModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupRodMovementFromInside();
                    State = MenuManagerState.Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromLeft(ArcadeModeMenuItems);
                    UpdateArcadeModeMenuItemsMaterials();
                    GameObjectsCache.Inst.ArcadeModeMenu.SetActive(true);
                    State = MenuManagerState.Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuStart_ArcadeModeMenu_Step3)
            {
                if (processMovement(ArcadeModeMenuItems, ARCADE_MODE_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ ARCADE MODE (Finish) => АРКАДНЫЙ РЕЖИМ
            else if (State == MenuManagerState.ArcadeModeMenuFinish)
            {
                setupMovementToRight();
                State = MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step1;
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step1)
            {
                if (processMovement(ArcadeModeMenuFinishItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupRodMovementFromInside();
                    State = MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromLeft(ArcadeModeMenuItems);
                    UpdateArcadeModeMenuItemsMaterials();
                    GameObjectsCache.Inst.ArcadeModeMenu.SetActive(true);
                    State = MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenu_Step3)
            {
                if (processMovement(ArcadeModeMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// Стартовый экран игрового режима Arcade Mode
        /// </summary>
        private void handleArcadeModeMenuStart()
        {
            // Переход РЕЖИМ ARCADE => РЕЖИМ ARCADE MODE (Start)
            if (State == MenuManagerState.ArcadeModeMenu)
            {
                // The grid leaves to the left, then the rods move down toward linear position 0
                // through setupRodMovementFromOutside, and then the start screen enters from the
                // right.
                setupMovementToLeft();
                State = MenuManagerState.Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step1;
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step1)
            {
                if (processMovement(ArcadeModeMenuItems, ARCADE_MODE_HORIZONTAL_STEP, ARCADE_MODE_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupRodMovementFromOutside();
                    State = MenuManagerState.Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(ArcadeModeMenuStartItems);
                    SetActive_ArcadeModeMenuStart();
                    State = MenuManagerState.Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenu_ArcadeModeMenuStart_Step3)
            {
                if (processMovement(ArcadeModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ ARCADE MODE (Finish) => РЕЖИМ ARCADE MODE (Start)
            if (State == MenuManagerState.ArcadeModeMenuFinish)
            {
                // This block starts with a separate if rather than else if, so it is evaluated in
                // the same call after the first chain. Its conditions hold only for
                // ArcadeModeMenuFinish and its Transition_* values, which the first chain never
                // writes, so the two routes do not run together.
                setupMovementToLeft();
                State = MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenuStart_Step1;
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenuStart_Step1)
            {
                if (processMovement(ArcadeModeMenuFinishItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(ArcadeModeMenuStartItems);
                    SetActive_ArcadeModeMenuStart();
                    State = MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenuStart_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ArcadeModeMenuFinish_ArcadeModeMenuStart_Step2)
            {
                if (processMovement(ArcadeModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// Финишный экран игрового режима Arcade Mode
        /// </summary>
        private void handleArcadeModeMenuFinish()
        {
            // Entered only from the game screen, and with no slide-in: the finish screen is shown
            // at once and the state settles in this tick.
            if (State == MenuManagerState.GameMenu)
            {
                setActiveFalseForAllMenus();
                SetActive_ArcadeModeMenuFinish();

                // No slide-in has positioned these items. The later slide-outs toward
                // ArcadeModeMenu and ArcadeModeMenuStart compute their targets from
                // InitialPosition, and this call is made on every finish item before either can
                // run.
                for (int i = 0; i < ArcadeModeMenuFinishItems.Length; i++)
                {
                    ArcadeModeMenuFinishItems[i].SetInitialPositionToPosition();
                }

                State = TargetState;
            }
        }

        /// <summary>
        /// Стартовый экран игрового режима Classic Mode
        /// </summary>
        private void handleClassicModeMenuStart()
        {
            // Переход ГЛАВНОЕ МЕНЮ => РЕЖИМ CLASSIC MODE (Start)
            if (State == MenuManagerState.MainMenu)
            {
                // Same three-leg pattern as entering the arcade start screen, except that the main
                // menu leaves instead of the level grid.
                setupMovementToLeft();
                State = MenuManagerState.Transition_MainMenu_ClassicModeMenuStart_Step1;
            }
            else if (State == MenuManagerState.Transition_MainMenu_ClassicModeMenuStart_Step1)
            {
                if (processMovement(MainMenuItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupRodMovementFromOutside();
                    State = MenuManagerState.Transition_MainMenu_ClassicModeMenuStart_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_MainMenu_ClassicModeMenuStart_Step2)
            {
                if (processRodMovement() == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(ClassicModeMenuStartItems);
                    SetActive_ClassicModeMenuStart();
                    State = MenuManagerState.Transition_MainMenu_ClassicModeMenuStart_Step3;
                }
            }
            else if (State == MenuManagerState.Transition_MainMenu_ClassicModeMenuStart_Step3)
            {
                if (processMovement(ClassicModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }

            // Переход РЕЖИМ CLASSIC MODE (Finish) => РЕЖИМ CLASSIC MODE (Start)
            if (State == MenuManagerState.ClassicModeMenuFinish)
            {
                // A separate if, as in handleArcadeModeMenuStart. It matches only
                // ClassicModeMenuFinish and its transition values.
                setupMovementToLeft();
                State = MenuManagerState.Transition_ClassicModeMenuFinish_ClassicModeMenuStart_Step1;
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuFinish_ClassicModeMenuStart_Step1)
            {
                if (processMovement(ClassicModeMenuFinishItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    setActiveFalseForAllMenus();
                    setupMovementFromRight(ClassicModeMenuStartItems);
                    SetActive_ClassicModeMenuStart();
                    State = MenuManagerState.Transition_ClassicModeMenuFinish_ClassicModeMenuStart_Step2;
                }
            }
            else if (State == MenuManagerState.Transition_ClassicModeMenuFinish_ClassicModeMenuStart_Step2)
            {
                if (processMovement(ClassicModeMenuStartItems, DEFAULT_HORIZONTAL_STEP, DEFAULT_STEPS_SHIFT) == true)
                {
                    State = TargetState;
                }
            }
        }

        /// <summary>
        /// Финишный экран игрового режима Classic Mode
        /// </summary>
        private void handleClassicModeMenuFinish()
        {
            // Mirrors handleArcadeModeMenuFinish: instant, and only from GameMenu.
            if (State == MenuManagerState.GameMenu)
            {
                setActiveFalseForAllMenus();
                SetActive_ClassicModeMenuFinish();

                for (int i = 0; i < ClassicModeMenuFinishItems.Length; i++)
                {
                    ClassicModeMenuFinishItems[i].SetInitialPositionToPosition();
                }

                State = TargetState;
            }
        }

        #endregion

        #region Movement

        /// <summary>
        /// Places every item HORIZONTAL_INDENT left of its InitialPosition.x and sets up a
        /// rightward slide back to offset 0. Example: InitialPosition.x of 2 puts the item at -6;
        /// at step 1 it passes through -5 up to 1 and snaps to 2 on the eighth tick after it
        /// starts.
        /// </summary>
        private void setupMovementFromLeft(MenuItemEntity[] menuItems)
        {
            _stepsCounter = 0;
            _leftMovement = false;
            _targetPositionX = 0;

            for (int i = 0; i < menuItems.Length; i++)
            {
                MenuItemEntity entity = menuItems[i];
                // Y and Z are taken from the current Position. The final snap in processMovement
                // restores InitialPosition's Y and Z.
                entity.Position = new Vector3(entity.InitialPosition.x - HORIZONTAL_INDENT, entity.Position.y, entity.Position.z);
            }
        }

        /// <summary>
        /// Mirror image of setupMovementFromLeft: items start HORIZONTAL_INDENT to the right and
        /// slide left until they reach InitialPosition.x.
        /// </summary>
        private void setupMovementFromRight(MenuItemEntity[] menuItems)
        {
            _stepsCounter = 0;
            _leftMovement = true;
            _targetPositionX = 0;

            for (int i = 0; i < menuItems.Length; i++)
            {
                MenuItemEntity entity = menuItems[i];
                entity.Position = new Vector3(entity.InitialPosition.x + HORIZONTAL_INDENT, entity.Position.y, entity.Position.z);
            }
        }

        /// <summary>
        /// Exit to the left, ending at InitialPosition.x - HORIZONTAL_INDENT. No positions are
        /// written here, so the slide starts from wherever the items currently are.
        /// </summary>
        private void setupMovementToLeft()
        {
            _stepsCounter = 0;
            _leftMovement = true;
            _targetPositionX = -HORIZONTAL_INDENT;
        }

        /// <summary>
        /// Exit to the right, ending at InitialPosition.x + HORIZONTAL_INDENT.
        /// </summary>
        private void setupMovementToRight()
        {
            _stepsCounter = 0;
            _leftMovement = false;
            _targetPositionX = HORIZONTAL_INDENT;
        }

        /// <summary>
        /// Advances one tick of a staggered slide. Returns true only when every item sits at
        /// InitialPosition.x + _targetPositionX. Item i stays still until the counter value at its
        /// turn reaches i * stepsShift. Example with 3 items and a shift of 30: item 0 moves from
        /// the first call, item 1 first sees 32 on the 11th call, and item 2 first sees 60 on the
        /// 20th.
        /// </summary>
        private bool processMovement(MenuItemEntity[] menuItems, float horizontalStep, int stepsShift)
        {
            // Starts true and is cleared by any item that is still waiting or still short of its
            // target. An empty array therefore completes at once.
            bool isCompleted = true;

            for (int i = 0; i < menuItems.Length; i++)
            {
                _stepsCounter++;

                // Item 0 never waits, because the counter is already at least 1 when it is
                // compared with 0.
                if (_stepsCounter < i * stepsShift)
                {
                    isCompleted = false;
                    continue;
                }

                MenuItemEntity entity = menuItems[i];
                if (_leftMovement == true)
                {
                    float newX = entity.Position.x - horizontalStep;
                    // The item keeps stepping only while strictly beyond the target. The step that
                    // would reach or pass the target instead snaps the item exactly onto it, with
                    // InitialPosition's Y and Z.
                    if (newX > entity.InitialPosition.x + _targetPositionX)
                    {
                        entity.Position = new Vector3(newX, entity.Position.y, entity.Position.z);
                        isCompleted = false;
                    }
                    else
                    {
                        // Finished items compute a new X and snap again on later calls, so they
                        // stay in place while slower items catch up.
                        entity.Position = new Vector3(entity.InitialPosition.x + _targetPositionX, entity.InitialPosition.y, entity.InitialPosition.z);
                    }
                }
                else
                {
                    float newX = entity.Position.x + horizontalStep;
                    if (newX < entity.InitialPosition.x + _targetPositionX)
                    {
                        entity.Position = new Vector3(newX, entity.Position.y, entity.Position.z);
                        isCompleted = false;
                    }
                    else
                    {
                        entity.Position = new Vector3(entity.InitialPosition.x + _targetPositionX, entity.InitialPosition.y, entity.InitialPosition.z);
                    }
                }
            }

            return isCompleted;
        }

        /// <summary>
        /// Prepares a decreasing rod move toward linear position 0 and passes
        /// ARCADE_MODE_HORIZONTAL_STEP to MoveRodsWithExtendedLimit. The item arrays are not
        /// touched.
        /// </summary>
        private void setupRodMovementFromOutside()
        {
            _stepsCounter = 0;
            _leftMovement = true;
            _targetPositionX = 0;

            RodsManager.Inst.MoveRodsWithExtendedLimit(ARCADE_MODE_HORIZONTAL_STEP);
        }

        /// <summary>
        /// Prepares an increasing rod move toward linear position ARCADE_MODE_HORIZONTAL_STEP,
        /// calling MoveRodsWithExtendedLimit with 0.
        /// </summary>
        private void setupRodMovementFromInside()
        {
            _stepsCounter = 0;
            _leftMovement = false;
            _targetPositionX = ARCADE_MODE_HORIZONTAL_STEP;

            RodsManager.Inst.MoveRodsWithExtendedLimit(0);
        }

        /// <summary>
        /// Rod counterpart of processMovement. Each rod's linear position moves 0.05 per tick from
        /// LastSetLinearPosition toward _targetPositionX, and the call returns true once every rod
        /// is on the target. Rods are visited from the last index down, so the last rod starts
        /// first.
        /// </summary>
        private bool processRodMovement()
        {
            float step = 0.05f;
            int shift = ARCADE_MODE_STEPS_SHIFT;

            bool isCompleted = true;

            for (int i = RodsManager.Inst.AllRods.Length - 1; i >= 0; i--)
            {
                _stepsCounter++;

                // The delay counts from the far end, and even the first rod visited waits one
                // shift. Example with 8 rods: the last rod sees 8k - 7 on tick k and starts on
                // tick 6 (41 >= 40), rod 6 needs 80 and starts on tick 11, and rod 0 needs 320 and
                // starts on tick 40.
                if (_stepsCounter < (RodsManager.Inst.AllRods.Length - i) * shift)
                {
                    isCompleted = false;
                    continue;
                }

                RodEntity entity = RodsManager.Inst.AllRods[i];
                if (_leftMovement == true)
                {
                    // A move spanning a distance of 1 takes about 20 of these steps. The last step
                    // snaps exactly onto the target, as in processMovement.
                    float newLinearPosition = entity.LastSetLinearPosition - step;
                    if (newLinearPosition > _targetPositionX)
                    {
                        entity.SetLinearPosition(newLinearPosition);
                        isCompleted = false;
                    }
                    else
                    {
                        entity.SetLinearPosition(_targetPositionX);
                    }
                }
                else
                {
                    float newLinearPosition = entity.LastSetLinearPosition + step;
                    if (newLinearPosition < _targetPositionX)
                    {
                        entity.SetLinearPosition(newLinearPosition);
                        isCompleted = false;
                    }
                    else
                    {
                        entity.SetLinearPosition(_targetPositionX);
                    }
                }
            }

            // An empty AllRods array completes on the first call.
            return isCompleted;
        }
        #endregion
    }
}
