/*
 * Builds and draws the in-match HUD: the tilt arrows and two rows of ball icons that show each
 * team's goals. It also sets up each new arcade or classic match. Update runs only in the
 * GameMenu, GameMenuGoal and ArcadeModeMenuFinish states. It rebuilds the cached rectangles when
 * the screen size or advertisement state changes, and in GameMenu it turns the accelerometer into
 * TiltMode. OnGUI draws from those cached rectangles and from Score, so it depends on Update
 * having run first. The start methods reset rods, balls and score, and set the per-team goal
 * maxima that OnGUI loops over.
 */
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers.AdvertisementManagers;
using Assets.Scripts.MonoBehaviours;
using Assets.Scripts.Settings;
using UnityEngine;

namespace Assets.Scripts.Managers
{
    public class GameManager
    {
        /// <summary>
        /// Size of both ball rectangle arrays; the start methods never set a goal maximum above 6,
        /// so OnGUI's loops stay inside them.
        /// </summary>
        private const int BALLS_LIMIT = 7;
        /// <summary>
        /// Pixel gap between ball icons; unlike the icon size, this and BALLS_INDENT_Y are not
        /// multiplied by the screen scale.
        /// </summary>
        private const int BALLS_INDENT_X = 3;
        private const int BALLS_INDENT_Y = 5;
        private const int BALLS_SIZE = 40;

        private static GameManager _inst = null;

        /// <summary>
        /// Layout inputs from the last rebuild; the rectangles are recomputed only when one of
        /// these differs from the current value.
        /// </summary>
        private AdvertisementManagerState _lastAdvertisementManagerState;
        private Vector2 _lastResolution;

        private Rect _arrowLeftRect;
        private Rect _arrowRightRect;

        private Rect[] _ballsTeam1;
        private Rect[] _ballsTeam2;

        private float _tiltThresholdMin;
        private float _tiltThresholdMax;
        /// <summary>
        /// Starts at -1 so the first GameMenu frame sees a change and computes the thresholds,
        /// unless the stored sensitivity is itself -1.
        /// </summary>
        private float _lastTiltSensitivity = -1.0f;

        /// <summary>
        /// Sensitivity 0 gives a threshold of _tiltMax and 1 gives _tiltMin; _tiltHysteresis is
        /// subtracted and added to form a band around it.
        /// </summary>
        private float _tiltMin = 0.1f;
        private float _tiltMax = 0.36f;
        private float _tiltHysteresis = 0.04f;

        private GameManager()
        {
            Score = new GameScore();
            _ballsTeam1 = new Rect[BALLS_LIMIT];
            _ballsTeam2 = new Rect[BALLS_LIMIT];
        }

        public static GameManager Inst
        {
            get
            {
                if (_inst == null)
                    _inst = new GameManager();

                return _inst;
            }
        }
        public TiltMode TiltMode { get; private set; }
        public GameScore Score { get; private set; }

        public void Update()
        {
            if (!(MenuManager.Inst.State == MenuManagerState.GameMenu ||
                  MenuManager.Inst.State == MenuManagerState.GameMenuGoal ||
                  MenuManager.Inst.State == MenuManagerState.ArcadeModeMenuFinish))
                return;

            // _lastResolution starts as (0,0), so the first call in a HUD state rebuilds the
            // layout.
            if (_lastResolution.x != Screen.width ||
                _lastResolution.y != Screen.height ||
                _lastAdvertisementManagerState != AdvertisementManager.Inst.State)
            {
                _lastResolution = new Vector2(Screen.width, Screen.height);
                _lastAdvertisementManagerState = AdvertisementManager.Inst.State;

                // Everything is sized for a 768-pixel-wide screen: at 1536 pixels, scale is 2,
                // arrows are 160x80 with 40 padding, and their Y is 360 when AdFree.
                float scale = Screen.width / 768f;

                Vector2 arrowSize = new Vector2(80 * scale, 40 * scale);
                float arrowPadding = 20 * scale;
                float arrowPositionY = AdvertisementManager.Inst.State == AdvertisementManagerState.AdFree ? 180 * scale :
                    AdvertisementManager.Inst.GetAdvertisementStubRect().height + 160 * scale;

                _arrowLeftRect = new Rect(arrowPadding, arrowPositionY, arrowSize.x, arrowSize.y);
                _arrowRightRect = new Rect(Screen.width - arrowPadding - arrowSize.x, arrowPositionY, arrowSize.x, arrowSize.y);

                // When ads are shown, the rows move down by the height of the advertisement stub
                // rectangle.
                float ballsPositionY = AdvertisementManager.Inst.State == AdvertisementManagerState.AdFree ? BALLS_INDENT_Y :
                    AdvertisementManager.Inst.GetAdvertisementStubRect().height + BALLS_INDENT_Y;
                float ballSize = BALLS_SIZE * scale;

                // At width 768 (ballSize 40), team 1 icons start at x=3, 46, 89… from the left
                // edge, and team 2 icons at x=725, 682… from the right edge, so team 2 index 0 is
                // rightmost.
                for (int i = 0; i < BALLS_LIMIT; i++)
                {
                    float x_Team1 = (i + 1) * BALLS_INDENT_X + i * ballSize;
                    float x_Team2 = Screen.width - (i + 1) * BALLS_INDENT_X - (i + 1) * ballSize;

                    _ballsTeam1[i] = new Rect(x_Team1, ballsPositionY, ballSize, ballSize);
                    _ballsTeam2[i] = new Rect(x_Team2, ballsPositionY, ballSize, ballSize);
                }
            }

            if (MenuManager.Inst.State == MenuManagerState.GameMenu)
            {
                if (_lastTiltSensitivity != StoredSettings.Inst.TiltSensitivity)
                {
                    _lastTiltSensitivity = StoredSettings.Inst.TiltSensitivity;

                    // Example: sensitivity 0.5 gives threshold 0.23, so _tiltThresholdMin is 0.19
                    // and _tiltThresholdMax is 0.27.
                    float tiltThreshold = Mathf.Lerp(_tiltMax, _tiltMin, _lastTiltSensitivity);
                    _tiltThresholdMin = tiltThreshold - _tiltHysteresis;
                    _tiltThresholdMax = tiltThreshold + _tiltHysteresis;
                }

                float acceleration = Input.acceleration.x;

                // Left or Right needs |x| above the max threshold, and None needs |x| below the
                // min threshold. Between the two, TiltMode keeps its previous value, so it does
                // not flicker near the boundary.
                if (acceleration < -_tiltThresholdMax)
                    TiltMode = TiltMode.Left;
                else if (acceleration > _tiltThresholdMax)
                    TiltMode = TiltMode.Right;
                else if (acceleration > -_tiltThresholdMin && acceleration < _tiltThresholdMin)
                    TiltMode = TiltMode.None;
            }
        }

        public void OnGUI()
        {
            if (!(MenuManager.Inst.State == MenuManagerState.GameMenu ||
                  MenuManager.Inst.State == MenuManagerState.GameMenuGoal ||
                  MenuManager.Inst.State == MenuManagerState.ArcadeModeMenuFinish))
                return;

            // The direction arrow is shown only during play with exactly one ball. It is green
            // when that ball's z is beyond team 1's Forward rod and red otherwise.
            if (MenuManager.Inst.State == MenuManagerState.GameMenu && BallsManager.Inst.Balls.Length == 1)
            {
                if (BallsManager.Inst.Balls[0].Position.z > RodsManager.Inst.RodsTeam1.Forward.Position.z)
                {
                    if (TiltMode == TiltMode.Left) //Good way
                        GUI.DrawTexture(_arrowLeftRect, GameObjectsCache.Inst.Texture_ArrowGreenLeft);
                    else if (TiltMode == TiltMode.Right) //Good way
                        GUI.DrawTexture(_arrowRightRect, GameObjectsCache.Inst.Texture_ArrowGreenRight);
                }
                else
                {
                    if (TiltMode == TiltMode.Left) //Bad way
                        GUI.DrawTexture(_arrowLeftRect, GameObjectsCache.Inst.Texture_ArrowRedLeft);
                    else if (TiltMode == TiltMode.Right) //Bad way
                        GUI.DrawTexture(_arrowRightRect, GameObjectsCache.Inst.Texture_ArrowRedRight);
                }
            }

            // GUI.color is global GUI state; it is saved here and restored after the tinting below
            // so later GUI drawing is not tinted.
            Color defaultColor = GUI.color;

            // Team 1 fills from its leftmost icon: with Team1 = 2, indices 0 and 1 are red.
            for (int i = 0; i < Score.Team1_Max; i++)
            {
                GUI.color = i < Score.Team1 ? Color.red : Color.white;
                GUI.DrawTexture(_ballsTeam1[i], GameObjectsCache.Inst.Texture_Ball);
            }

            // Team 2 fills from the highest indices, which are nearest screen centre. With
            // Team2_Max 6 and Team2 2, only i > 3 is blue, so indices 4 and 5.
            for (int i = Score.Team2_Max - 1; i >= 0; i--)
            {
                GUI.color = i > Score.Team2_Max - 1 - Score.Team2 ? Color.blue : Color.white;
                GUI.DrawTexture(_ballsTeam2[i], GameObjectsCache.Inst.Texture_Ball);
            }

            GUI.color = defaultColor;
        }

        public void ArcadeMode_Start()
        {
            // Skills must be set first because the speed coefficient is interpolated from them.
            GParams.CurrentOpponentSkills = ArcadeMode_GetOpponentSkills();
            GParams.CurrentRodsMovementForceKoeff = ArcadeMode_GetOpponentSpeedKoeff(GParams.CurrentOpponentSkills);
            RodsManager.Inst.ResetInitialLinearLimits();
            RodsManager.Inst.ResetRodsSpeeds();
            BallsManager.Inst.ResetBalls(true, true);
            resetRodsPosition();
            Score.Team1 = 0;
            Score.Team2 = 0;

            // Levels 0 and 1 play to 5/4, even levels from 2 play to 6/4, and odd levels from 3
            // play to 5/3.
            if (StoredSettings.Inst.ArcadeMode_LevelToPlay < 2)
            {
                Score.Team1_Max = 5;
                Score.Team2_Max = 4;
            }
            else if (StoredSettings.Inst.ArcadeMode_LevelToPlay % 2 == 0)
            {
                Score.Team1_Max = 6;
                Score.Team2_Max = 4;
            }
            else
            {
                Score.Team1_Max = 5;
                Score.Team2_Max = 3;
            }
        }

        public float ArcadeMode_GetOpponentSkills()
        {
            // Adding 1 makes level 0 nonzero; level ARCADE_MODE_LEVELS-1 gives exactly 1, and
            // higher levels are clamped to 1.
            return Mathf.Clamp01((StoredSettings.Inst.ArcadeMode_LevelToPlay + 1f) / GSettings.ARCADE_MODE_LEVELS);
        }

        public float ArcadeMode_GetOpponentSpeedKoeff(float opponentSkills)
        {
            // Each speed setting maps skills into its own third of 0..1. For example, Normal with
            // skills 0.5 gives about 0.5. Any value other than Fast or Normal uses the lowest
            // third.
            switch (StoredSettings.Inst.ArcadeMode_OpponentSpeed)
            {
                case OpponentSpeed.Fast: return Mathf.Lerp(0.6666f, 1f, opponentSkills);
                case OpponentSpeed.Normal: return Mathf.Lerp(0.3333f, 0.6666f, opponentSkills);
                default: return Mathf.Lerp(0f, 0.3333f, opponentSkills);
            }
        }

        public void ClassicMode_Start()
        {
            // Casting before dividing keeps the result fractional: play style 2 gives 0.5, and
            // that value is used for both skills and rod force.
            GParams.CurrentOpponentSkills = (float)StoredSettings.Inst.ClassicPlayStyleMode / 4;
            GParams.CurrentRodsMovementForceKoeff = GParams.CurrentOpponentSkills;
            RodsManager.Inst.ResetInitialLinearLimits();
            RodsManager.Inst.ResetRodsSpeeds();
            BallsManager.Inst.ResetBalls(true, true);
            resetRodsPosition();
            Score.Team1 = 0;
            Score.Team2 = 0;
            Score.Team1_Max = 6;
            Score.Team2_Max = 6;
        }

        private void resetRodsPosition()
        {
            // Only human players get their rods repositioned; any other player type is left as it
            // is.
            if (MainUpdaterBehaviour.PlayersTeam1 is Players.HumanPlayer)
                ((Players.HumanPlayer)MainUpdaterBehaviour.PlayersTeam1).ResetRodsPosition();
            if (MainUpdaterBehaviour.PlayersTeam2 is Players.HumanPlayer)
                ((Players.HumanPlayer)MainUpdaterBehaviour.PlayersTeam2).ResetRodsPosition();
        }
    }
}
