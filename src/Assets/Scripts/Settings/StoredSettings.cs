/*
 * Keeps the game's preferences and its arcade and classic statistics in one lazily built singleton
 * backed by Unity PlayerPrefs. The first read of Inst runs load, which starts from the defaults
 * set by initialize and overwrites each value whose key exists, range-checking stored enum values.
 * Each public method changes one setting and at once writes and saves its key, while assigning a
 * property directly changes only memory. Reads and writes swallow every exception, so a storage
 * failure leaves the in-memory values in effect without any report.
 */
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Settings
{
    public class StoredSettings
    {
        #region Fields

        /// <summary>
        /// Null until Inst is first read; afterwards every caller gets this same object.
        /// </summary>
        private static StoredSettings _inst;

        #endregion

        #region Constructors

        /// <summary>
        /// Private so that instances come only from load; initialize sets the defaults that stay in
        /// effect for any key absent from PlayerPrefs.
        /// </summary>
        private StoredSettings()
        {
            initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Loads on first access and caches the result; there is no reload, so PlayerPrefs changes
        /// made later by other code aren't seen here.
        /// </summary>
        public static StoredSettings Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = load();
                }
                return _inst;
            }
        }
        
        /// <summary>
        /// Stored as 1 or 0; load treats any stored value other than 1 as false.
        /// </summary>
        public bool IsRated { get; set; }

        public int LaunchesAmount { get; set; }

        public bool IsSoundOn { get; set; }

        public GamePlayStyle GamePlayStyle { get; set; }
        
        public bool IsDynamicCamera { get; set; }

        /// <summary>
        /// Kept in [0.05, 1] only when set through SetMovementSensitivity; load and the property
        /// setter take the value as it is. HumanPlayer interpolates its mouse speed with it.
        /// </summary>
        public float MovementSensitivity { get; set; }
        public float TiltSensitivity { get; set; }

        /// <summary>
        /// Zero-based index of the selected arcade level, used as the slot in
        /// ArcadeMode_LevelsProgress.
        /// </summary>
        public int ArcadeMode_LevelToPlay { get; set; }
        
        public int ArcadeMode_MaxPlayedLevel { get; set; }

        public OpponentSpeed ArcadeMode_OpponentSpeed { get; set; }

        /// <summary>
        /// One entry per arcade level: -1 until played, 0 after a loss, and 1 to 3 after a win
        /// depending on opponent speed; persisted as one semicolon-joined string.
        /// </summary>
        public int[] ArcadeMode_LevelsProgress { get; set; }

        public ClassicPlayStyleMode ClassicPlayStyleMode { get; set; }
        
        public int ClassicMode_BeginnerT1 { get; set; }
        
        public int ClassicMode_BeginnerT2 { get; set; }
        
        public int ClassicMode_AdvancedT1 { get; set; }
        
        public int ClassicMode_AdvancedT2 { get; set; }
        
        public int ClassicMode_MasterT1 { get; set; }
        
        public int ClassicMode_MasterT2 { get; set; }
        
        public int ClassicMode_ExpertT1 { get; set; }
        
        public int ClassicMode_ExpertT2 { get; set; }
        
        public int ClassicMode_GodT1 { get; set; }

        public int ClassicMode_GodT2 { get; set; }

        #endregion

        #region Public methods

        public void SetIsRated()
        {
            IsRated = true;
            // Writes 1 because IsRated was just set; no method in this class writes 0 for this
            // key.
            setIntAndSave("IsRated", IsRated ? 1 : 0);
        }

        public void IncrementLaunchesAmount()
        {
            LaunchesAmount++;
            setIntAndSave("LaunchesAmount", LaunchesAmount);
        }

        public void ToggleSound()
        {
            IsSoundOn = !IsSoundOn;
            setIntAndSave("IsSoundOn", IsSoundOn ? 1 : 0);
        }
        
        /// <summary>
        /// Steps to the next enum value and wraps to Arcade once it passes Classic, which relies on
        /// the members being consecutive integers.
        /// </summary>
        public void ToggleGamePlayStyle()
        {
            GamePlayStyle = GamePlayStyle + 1;
            if (GamePlayStyle > GamePlayStyle.Classic)
            {
                GamePlayStyle = GamePlayStyle.Arcade;
            }
            // Saved as its integer value; load accepts only 0 to 2 and falls back to Arcade
            // otherwise.
            setIntAndSave("GamePlayStyle", (int)GamePlayStyle);
        }

        public void ToggleCameraMode()
        {
            IsDynamicCamera = !IsDynamicCamera;
            setIntAndSave("IsDynamicCamera", IsDynamicCamera ? 1 : 0);
        }

        public void SetMovementSensitivity(float val)
        {
            // Example: 1.3 is stored as 1 and 0 as 0.05, so this setting never reaches zero.
            MovementSensitivity = Mathf.Clamp(val, 0.05f, 1f);
            setFloatAndSave("MovementSensitivity", MovementSensitivity);
        }

        public void SetTiltSensitivity(float val)
        {
            TiltSensitivity = Mathf.Clamp(val, 0.05f, 1f);
            setFloatAndSave("TiltSensitivity", TiltSensitivity);
        }

        public void ArcadeMode_SetLevelToPlay(int value)
        {
            // Stored with no range check; ArcadeMode_SetLevelsProgress ignores indexes at or past
            // the end of the progress array.
            ArcadeMode_LevelToPlay = value;
            setIntAndSave("ArcadeMode_LevelToPlay", ArcadeMode_LevelToPlay);
        }
        public void ArcadeMode_SetLevelsProgress(bool isSuccess)
        {
            // Returns without saving when there is no array or the selected level index is at or
            // past its length.
            if (ArcadeMode_LevelsProgress == null || ArcadeMode_LevelToPlay >= ArcadeMode_LevelsProgress.Length)
            {
                return;
            }

            int progress;
            if (isSuccess)
            {
                // Reads the speed through Inst, which is this same object whenever the method runs
                // on the singleton.
                switch (Inst.ArcadeMode_OpponentSpeed)
                {
                    case OpponentSpeed.Fast:
                        progress = 3;
                        break;
                    case OpponentSpeed.Normal:
                        progress = 2;
                        break;
                    default:
                        progress = 1;
                        break;
                }
            }
            else
            {
                progress = 0;
            }
            // Max keeps the best result: a stored 3 stays 3 after a later loss, while a -1 becomes
            // 0, marking the level as played.
            ArcadeMode_LevelsProgress[ArcadeMode_LevelToPlay] = Mathf.Max(progress, ArcadeMode_LevelsProgress[ArcadeMode_LevelToPlay]);
            // Example: progress {3, 0, -1} is saved as "3;0;-1", and load parses it back in the
            // same order.
            var str = string.Join(";", ArcadeMode_LevelsProgress.Select(v => v.ToString()).ToArray());
            setStringAndSave("ArcadeMode_LevelsProgress", str);
        }

        public bool ArcadeMode_UpdateMaxPlayedLevel()
        {
            // No level after index 49 is unlocked; the false result tells the caller nothing
            // changed.
            if (ArcadeMode_LevelToPlay >= 49)
            {
                return false;
            }

            // Max stops a replay of an earlier level from lowering the unlock: playing level 4
            // with 7 unlocked leaves 7, while playing level 7 raises it to 8.
            ArcadeMode_MaxPlayedLevel = Mathf.Max(ArcadeMode_MaxPlayedLevel, ArcadeMode_LevelToPlay + 1);
            setIntAndSave("ArcadeMode_MaxPlayedLevel", ArcadeMode_MaxPlayedLevel);

            return true;
        }

        public bool ArcadeMode_IncrementLevelToPlay()
        {
            // Moves forward only within unlocked levels: with LevelToPlay 3 and MaxPlayedLevel 3
            // it returns false and saves nothing.
            if (ArcadeMode_LevelToPlay >= ArcadeMode_MaxPlayedLevel)
            {
                return false;
            }

            ArcadeMode_LevelToPlay++;
            setIntAndSave("ArcadeMode_LevelToPlay", ArcadeMode_LevelToPlay);

            return true;
        }

        public void ArcadeMode_ToggleOpponentSpeed()
        {
            // Cycles the speed upward and wraps to Slow after Fast; like the other toggles it
            // assumes consecutive enum values, and load accepts only 0 to 2.
            ArcadeMode_OpponentSpeed = ArcadeMode_OpponentSpeed + 1;
            if (ArcadeMode_OpponentSpeed > OpponentSpeed.Fast)
            {
                ArcadeMode_OpponentSpeed = OpponentSpeed.Slow;
            }
            setIntAndSave("ArcadeMode_OpponentSpeed", (int)ArcadeMode_OpponentSpeed);
        }

        public void ClassicMode_TogglePlayStyleMode()
        {
            // Cycles from Beginner through God and back; load accepts only stored values 0 to 4.
            ClassicPlayStyleMode = ClassicPlayStyleMode + 1;
            if(ClassicPlayStyleMode > ClassicPlayStyleMode.God)
            {
                ClassicPlayStyleMode = ClassicPlayStyleMode.Beginner;
            }
            setIntAndSave("ClassicPlayStyleMode", (int)ClassicPlayStyleMode);
        }

        public void ClassicMode_UpdateStatistic(bool team1HasWon)
        {
            // Only one of the ten counters changes per call, chosen by the current mode and the
            // winning team; a mode outside the five cases changes none.
            if (team1HasWon)
            {
                switch (ClassicPlayStyleMode)
                {
                    case ClassicPlayStyleMode.Beginner:
                        ClassicMode_BeginnerT1++;
                        break;
                    case ClassicPlayStyleMode.Advanced:
                        ClassicMode_AdvancedT1++;
                        break;
                    case ClassicPlayStyleMode.Master:
                        ClassicMode_MasterT1++;
                        break;
                    case ClassicPlayStyleMode.Expert:
                        ClassicMode_ExpertT1++;
                        break;
                    case ClassicPlayStyleMode.God:
                        ClassicMode_GodT1++;
                        break;
                }
            }
            else
            {
                switch (ClassicPlayStyleMode)
                {
                    case ClassicPlayStyleMode.Beginner:
                        ClassicMode_BeginnerT2++;
                        break;
                    case ClassicPlayStyleMode.Advanced:
                        ClassicMode_AdvancedT2++;
                        break;
                    case ClassicPlayStyleMode.Master:
                        ClassicMode_MasterT2++;
                        break;
                    case ClassicPlayStyleMode.Expert:
                        ClassicMode_ExpertT2++;
                        break;
                    case ClassicPlayStyleMode.God:
                        ClassicMode_GodT2++;
                        break;
                }
            }
            // All ten counters are written, not just the changed one, and each write calls
            // PlayerPrefs.Save on its own, so one call saves ten times.
            setIntAndSave("ClassicMode_BeginnerT1", ClassicMode_BeginnerT1);
            setIntAndSave("ClassicMode_BeginnerT2", ClassicMode_BeginnerT2);
            setIntAndSave("ClassicMode_AdvancedT1", ClassicMode_AdvancedT1);
            setIntAndSave("ClassicMode_AdvancedT2", ClassicMode_AdvancedT2);
            setIntAndSave("ClassicMode_MasterT1", ClassicMode_MasterT1);
            setIntAndSave("ClassicMode_MasterT2", ClassicMode_MasterT2);
            setIntAndSave("ClassicMode_ExpertT1", ClassicMode_ExpertT1);
            setIntAndSave("ClassicMode_ExpertT2", ClassicMode_ExpertT2);
            setIntAndSave("ClassicMode_GodT1", ClassicMode_GodT1);
            setIntAndSave("ClassicMode_GodT2", ClassicMode_GodT2);
        }

        #endregion

        #region Not public methods

        /// <summary>
        /// Defaults for every setting; load keeps them for any key that is missing or unreadable.
        /// </summary>
        private void initialize()
        {
            IsRated = false;
            LaunchesAmount = 0;
            IsSoundOn = true;
            GamePlayStyle = GamePlayStyle.Arcade;
            IsDynamicCamera = false;
            MovementSensitivity = 0.4f;
            TiltSensitivity = 0.5f;

            ArcadeMode_LevelToPlay = 0;

            ArcadeMode_MaxPlayedLevel = 0;

            ArcadeMode_OpponentSpeed = OpponentSpeed.Slow;

            // Sized by GSettings.ARCADE_MODE_LEVELS and filled with -1, the marker for a level
            // never played; load only fills the slots the stored string covers.
            ArcadeMode_LevelsProgress = new int[GSettings.ARCADE_MODE_LEVELS];
            for (int i = 0; i < ArcadeMode_LevelsProgress.Length; i++)
            {
                ArcadeMode_LevelsProgress[i] = -1;
            }

            ClassicPlayStyleMode = ClassicPlayStyleMode.Beginner;

            ClassicMode_BeginnerT1 = 0;

            ClassicMode_BeginnerT2 = 0;

            ClassicMode_AdvancedT1 = 0;

            ClassicMode_AdvancedT2 = 0;

            ClassicMode_MasterT1 = 0;
            
            ClassicMode_MasterT2 = 0;
            
            ClassicMode_ExpertT1 = 0;
            
            ClassicMode_ExpertT2 = 0;
            
            ClassicMode_GodT1 = 0;

            ClassicMode_GodT2 = 0;
        }

        /// <summary>
        /// The property is already changed when this runs, so if PlayerPrefs throws, memory and
        /// storage differ until the next successful write of that key.
        /// </summary>
        private void setIntAndSave(string key, int value)
        {
            try
            {
                PlayerPrefs.SetInt(key, value);
                PlayerPrefs.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same write-and-save pattern as setIntAndSave, for float values such as the
        /// sensitivities.
        /// </summary>
        private void setFloatAndSave(string key, float value)
        {
            try
            {
                PlayerPrefs.SetFloat(key, value);
                PlayerPrefs.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Used only for the semicolon-joined level progress string.
        /// </summary>
        private void setStringAndSave(string key, string value)
        {
            try
            {
                PlayerPrefs.SetString(key, value);
                PlayerPrefs.Save();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the default object first, then copies each stored key that exists; all reads
        /// share one try, so an exception stops the rest and leaves later keys at their defaults
        /// while earlier ones keep their loaded values.
        /// </summary>
        private static StoredSettings load()
        {
            var res = new StoredSettings();

            try
            {
                if (PlayerPrefs.HasKey("IsRated"))
                {
                    res.IsRated = PlayerPrefs.GetInt("IsRated") == 1;
                }
                if (PlayerPrefs.HasKey("LaunchesAmount"))
                {
                    res.LaunchesAmount = PlayerPrefs.GetInt("LaunchesAmount");
                }
                if (PlayerPrefs.HasKey("IsSoundOn"))
                {
                    res.IsSoundOn = PlayerPrefs.GetInt("IsSoundOn") == 1;
                }
                if (PlayerPrefs.HasKey("GamePlayStyle"))
                {
                    int storedValue = PlayerPrefs.GetInt("GamePlayStyle");
                    // A corrupt value such as 7 or -1 falls back to Arcade instead of producing an
                    // undefined enum member.
                    res.GamePlayStyle = storedValue >= 0 && storedValue <= 2 ? (GamePlayStyle)storedValue : GamePlayStyle.Arcade;
                }
                if (PlayerPrefs.HasKey("IsDynamicCamera"))
                {
                    res.IsDynamicCamera = PlayerPrefs.GetInt("IsDynamicCamera") == 1;
                }
                if (PlayerPrefs.HasKey("MovementSensitivity"))
                {
                    res.MovementSensitivity = PlayerPrefs.GetFloat("MovementSensitivity");
                }
                if (PlayerPrefs.HasKey("TiltSensitivity"))
                {
                    res.TiltSensitivity = PlayerPrefs.GetFloat("TiltSensitivity");
                }
                if (PlayerPrefs.HasKey("ArcadeMode_LevelToPlay"))
                {
                    // No range check here either; an out-of-range level is caught later by the
                    // length test in ArcadeMode_SetLevelsProgress.
                    res.ArcadeMode_LevelToPlay = PlayerPrefs.GetInt("ArcadeMode_LevelToPlay");
                }
                if (PlayerPrefs.HasKey("ArcadeMode_MaxPlayedLevel"))
                {
                    res.ArcadeMode_MaxPlayedLevel = PlayerPrefs.GetInt("ArcadeMode_MaxPlayedLevel");
                }
                if (PlayerPrefs.HasKey("ArcadeMode_OpponentSpeed"))
                {
                    int storedValue = PlayerPrefs.GetInt("ArcadeMode_OpponentSpeed");
                    res.ArcadeMode_OpponentSpeed = (storedValue >= 0 && storedValue <= 2) ? (OpponentSpeed)storedValue : OpponentSpeed.Slow;
                }
                if (PlayerPrefs.HasKey("ArcadeMode_LevelsProgress"))
                {
                    string str = PlayerPrefs.GetString("ArcadeMode_LevelsProgress");
                    if (!string.IsNullOrEmpty(str))
                    {
                        string[] strs = str.Split(';');
                        // Parses up to the shorter of the array and the string: "3;x;2" gives 3 at
                        // slot 0, leaves slot 1 at -1 because "x" fails TryParse, and gives 2 at
                        // slot 2; extra entries are ignored.
                        for (int i = 0; i < Mathf.Min(res.ArcadeMode_LevelsProgress.Length, strs.Length); i++)
                        {
                            int v;
                            if (Int32.TryParse(strs[i], out v))
                            {
                                res.ArcadeMode_LevelsProgress[i] = v;
                            }
                        }
                    }
                }
                if (PlayerPrefs.HasKey("ClassicPlayStyleMode"))
                {
                    int storedValue = PlayerPrefs.GetInt("ClassicPlayStyleMode");
                    res.ClassicPlayStyleMode = (storedValue >= 0 && storedValue <= 4) ? (ClassicPlayStyleMode)storedValue : ClassicPlayStyleMode.Beginner;
                }
                if (PlayerPrefs.HasKey("ClassicMode_BeginnerT1"))
                {
                    res.ClassicMode_BeginnerT1 = PlayerPrefs.GetInt("ClassicMode_BeginnerT1");
                }
                if (PlayerPrefs.HasKey("ClassicMode_BeginnerT2"))
                {
                    res.ClassicMode_BeginnerT2 = PlayerPrefs.GetInt("ClassicMode_BeginnerT2");
                }
                if (PlayerPrefs.HasKey("ClassicMode_AdvancedT1"))
                {
                    res.ClassicMode_AdvancedT1 = PlayerPrefs.GetInt("ClassicMode_AdvancedT1");
                }
                if (PlayerPrefs.HasKey("ClassicMode_AdvancedT2"))
                {
                    res.ClassicMode_AdvancedT2 = PlayerPrefs.GetInt("ClassicMode_AdvancedT2");
                }
                if (PlayerPrefs.HasKey("ClassicMode_MasterT1"))
                {
                    res.ClassicMode_MasterT1 = PlayerPrefs.GetInt("ClassicMode_MasterT1");
                }
                if (PlayerPrefs.HasKey("ClassicMode_MasterT2"))
                {
                    res.ClassicMode_MasterT2 = PlayerPrefs.GetInt("ClassicMode_MasterT2");
                }
                if (PlayerPrefs.HasKey("ClassicMode_ExpertT1"))
                {
                    res.ClassicMode_ExpertT1 = PlayerPrefs.GetInt("ClassicMode_ExpertT1");
                }
                if (PlayerPrefs.HasKey("ClassicMode_ExpertT2"))
                {
                    res.ClassicMode_ExpertT2 = PlayerPrefs.GetInt("ClassicMode_ExpertT2");
                }
                if (PlayerPrefs.HasKey("ClassicMode_GodT1"))
                {
                    res.ClassicMode_GodT1 = PlayerPrefs.GetInt("ClassicMode_GodT1");
                }
                if (PlayerPrefs.HasKey("ClassicMode_GodT2"))
                {
                    res.ClassicMode_GodT2 = PlayerPrefs.GetInt("ClassicMode_GodT2");
                }
            }
            catch
            {
            }

            // Returned even after a failed read, with defaults in place of anything not loaded.
            return res;
        }

        #endregion
    }
}
