/*
 * Drives a 3D menu tile whose clicks are dispatched on the GameObject's name to a MenuManager
 * state change, a settings or store call, or a flip. Each FixedUpdate advances an active flip by a
 * fixed angle around the world X axis. While it turns, RotationMaterial is swapped in, and the
 * cached face materials return when it stops. When the camera ends up on the other side of the
 * tile's plane mid-flip, the text child moves to the visible face and onRotationSwitch toggles the
 * matching stored setting. UpdateMenuItemContent then redraws the tile from StoredSettings, and
 * other tiles call it through SendMessage to refresh after a change.
 */
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers;
using Assets.Scripts.Managers.AdvertisementManagers;
using Assets.Scripts.Managers.InAppProductManagers;
using Assets.Scripts.Settings;
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.MonoBehaviours
{
    public class MenuItemRotateOnClick : MonoBehaviour
    {
        /// <summary>
        /// Children named "Front", "Back" and "Text" are looked up once in Awake; an absent one
        /// stays null, which the flip code checks for, while UpdateMenuItemContent expects the
        /// children its branch uses to exist.
        /// </summary>
        private GameObject _frontGameObject;
        private GameObject _backGameObject;
        private TextMesh _textMesh;
        private Material _frontMaterialInitial;
        private Material _backMaterialInitial;

        /// <summary>
        /// Starting local position of the text child; only its x and z are reused when the text
        /// moves to the other face, with z mirrored for one side.
        /// </summary>
        private Vector3 _textMeshLocalPositionInitial;

        /// <summary>
        /// Accumulated flip angle in degrees about world X; at rest it is 0 or 180 in magnitude, a
        /// flip from 0 ends at 180 and a flip from 180 ends at 360 and resets to 0.
        /// </summary>
        private float _rotation;
        private bool _isRotate;

        /// <summary>
        /// Degrees added per FixedUpdate; at -10 a half turn takes 18 ticks (0, -10, ... -180).
        /// </summary>
        private float _rotationSpeed = -10f;
        /// <summary>
        /// Camera side of the tile's plane on the previous tick; a change in it triggers the text
        /// move and onRotationSwitch.
        /// </summary>
        private bool _lastPlaneSide;

        /// <summary>
        /// Offset of the text along local Y, positive or negative depending on which face the
        /// camera sees.
        /// </summary>
        private float _textIndent = 0.01f;

        /// <summary>
        /// Optional material shown on both faces during a flip; when null the faces keep their own
        /// materials throughout.
        /// </summary>
        public Material RotationMaterial;

        /// <summary>
        /// Colors for the ClassicModeMenuFinish mode labels: blue for the currently stored mode,
        /// black for the others.
        /// </summary>
        private readonly Color _classicModeColorActive = new Color(0f, 0f, 1f);
        private readonly Color _classicModeColorNormal = Color.black;

        /// <summary>
        /// Names of the sound toggle tiles; OnMouseDown and onRotationSwitch test against this
        /// array, while UpdateMenuItemContent repeats the same names inline, so a new sound tile
        /// must be added in both places.
        /// </summary>
        private string[] _soundButtons;

        /// <summary>
        /// Caches the children and their starting state, records the camera side at angle 0, and
        /// draws the initial content last so the children are already cached when it runs.
        /// </summary>
        public void Awake()
        {
            var frontTransform = transform.FindChild("Front");
            var backTransform = transform.FindChild("Back");
            var textTransform = transform.FindChild("Text");

            _frontGameObject = frontTransform == null ? null : frontTransform.gameObject;
            _backGameObject = backTransform == null ? null : backTransform.gameObject;
            _textMesh = textTransform == null ? null : textTransform.gameObject.GetComponent<TextMesh>();

            // Materials are cached so they can be restored once a flip ends, since
            // RotationMaterial temporarily replaces them; each flip caches them again.
            _frontMaterialInitial = _frontGameObject == null ? null : _frontGameObject.renderer.material;
            _backMaterialInitial = _backGameObject == null ? null : _backGameObject.renderer.material;

            _textMeshLocalPositionInitial = _textMesh == null ? Vector3.zero : _textMesh.transform.localPosition;

            // Taken while _rotation is still 0, matching the tile's pose before any flip.
            _lastPlaneSide = getPlaneSide();

            _soundButtons = new[]
            {
                "MainMenu_Sound",
                "PauseMenu_Sound",
                "ArcadeModeMenuStart_Sound",
                "ClassicModeMenuStart_Sound",
                "ClassicModeMenuFinish_Sound",
            };

            UpdateMenuItemContent();
        }

        /// <summary>
        /// The visibility check runs on every tick; the rest only runs while a flip is active.
        /// </summary>
        public void FixedUpdate()
        {
            checkButtonsVisibility();

            if (!_isRotate)
            {
                return;
            }

            // Re-checking on each tick matters: if onRotationSwitch puts new materials on the
            // faces mid-flip, they are cached here as the ones to restore, and RotationMaterial
            // goes back on the next tick.
            if (RotationMaterial != null)
            {
                if (_frontGameObject != null)
                {
                    if (_frontGameObject.renderer.material != RotationMaterial)
                    {
                        _frontMaterialInitial = _frontGameObject.renderer.material;
                        _frontGameObject.renderer.material = RotationMaterial;
                    }
                }

                if (_backGameObject != null)
                {
                    if (_backGameObject.renderer.material != RotationMaterial)
                    {
                        _backMaterialInitial = _backGameObject.renderer.material;
                        _backGameObject.renderer.material = RotationMaterial;
                    }
                }
            }

            // With -10, a flip from 0 reaches -180 after 18 ticks and stops; the next flip takes
            // the else branch through -190 ... -360 and resets to 0. A step that overshoots, such
            // as -7 giving -182, is clamped so the tile rests at exactly 180.
            if (Mathf.Abs(_rotation) < 180)
            {
                _rotation += _rotationSpeed;

                if (Mathf.Abs(_rotation) >= 180)
                {
                    // Sign keeps the clamp correct for either direction of _rotationSpeed.
                    _rotation = Mathf.Sign(_rotation) * 180;
                    _isRotate = false;
                }
            }
            else
            {
                _rotation += _rotationSpeed;

                if (Mathf.Abs(_rotation) >= 360)
                {
                    _rotation = 0;
                    _isRotate = false;
                }
            }

            // Sets the world rotation outright, so whatever world rotation the tile had in the
            // scene is replaced by a pure X-axis rotation.
            gameObject.transform.rotation = Quaternion.AngleAxis(_rotation, Vector3.right);

            // The side changes once the plane normal swings past the camera partway through the
            // turn; the exact tick depends on where the camera is.
            var side = getPlaneSide();
            if (side != _lastPlaneSide)
            {
                if (_textMesh != null)
                {
                    // Turns the text toward the visible face: +90 about X with a positive offset
                    // for one side, -90 with a negative offset and mirrored z for the other.
                    _textMesh.transform.localRotation = Quaternion.Euler(new Vector3(side ? 90 : -90, 0, 0));
                    _textMesh.transform.localPosition = new Vector3(_textMeshLocalPositionInitial.x, side ? _textIndent : -_textIndent, side ? _textMeshLocalPositionInitial.z : -_textMeshLocalPositionInitial.z);
                }

                // Settings toggle at the side change rather than on the click, so the refreshed
                // content appears on the face that has just turned toward the camera.
                onRotationSwitch();

                _lastPlaneSide = side;
            }

            // Runs on the same tick that _isRotate goes false, so the materials last shown before
            // RotationMaterial (a sound button's new on/off face among them) come back as soon as
            // the flip finishes.
            if (!_isRotate && RotationMaterial != null)
            {
                if (_frontGameObject != null)
                {
                    _frontGameObject.renderer.material = _frontMaterialInitial;
                }

                if (_backGameObject != null)
                {
                    _backGameObject.renderer.material = _backMaterialInitial;
                }
            }
        }

        /// <summary>
        /// Dispatches on the tile's name; most names only request a MenuManager state, passing as
        /// the second argument the menu the button belongs to, or None for the rate buttons. Any
        /// unmatched name, including toggle tiles such as MainMenu_PlayStyle or MainMenu_Camera,
        /// just starts a flip, and its setting changes later in onRotationSwitch. A click during a
        /// flip sets a flag that is already set, so the flip is neither restarted nor extended.
        /// </summary>
        public void OnMouseDown()
        {
            var playClickSound = true;

            if (name == "MainMenu_Play")
            {
                if (StoredSettings.Inst.GamePlayStyle == GamePlayStyle.Arcade)
                {
                    MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenu, MenuManagerState.MainMenu);
                }
                else if (StoredSettings.Inst.GamePlayStyle == GamePlayStyle.Classic)
                {
                    MenuManager.Inst.SetTargetState(MenuManagerState.ClassicModeMenuStart, MenuManagerState.MainMenu);
                }
            }
            else if (name == "MainMenu_Tutorial")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.Tutorial1Menu, MenuManagerState.MainMenu);
            }
            else if (name == "MainMenu_Rate")
            {
                InAppProductManager.Inst.Rate();
            }
            else if (name == "MainMenu_Settings")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.SettingsMenu, MenuManagerState.MainMenu);
            }
            else if (name == "MainMenu_RemoveAd")
            {
                InAppProductManager.Inst.RequestAdFreeProductPurchase();
            }
            else if (name == "SettingsMenu_Back")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.MainMenu, MenuManagerState.SettingsMenu);
            }
            else if (name == "SettingsMenu_MoveMinus")
            {
                // The setter receives the value stepped by 0.05, then the separate text tile is
                // told through SendMessage to redraw.
                StoredSettings.Inst.SetMovementSensitivity(StoredSettings.Inst.MovementSensitivity - 0.05f);
                GameObjectsCache.Inst.SettingsMenu_MoveText.SendMessage("UpdateMenuItemContent");
            }
            else if (name == "SettingsMenu_MovePlus")
            {
                StoredSettings.Inst.SetMovementSensitivity(StoredSettings.Inst.MovementSensitivity + 0.05f);
                GameObjectsCache.Inst.SettingsMenu_MoveText.SendMessage("UpdateMenuItemContent");
            }
            else if (name == "SettingsMenu_TiltMinus")
            {
                StoredSettings.Inst.SetTiltSensitivity(StoredSettings.Inst.TiltSensitivity - 0.05f);
                GameObjectsCache.Inst.SettingsMenu_TiltText.SendMessage("UpdateMenuItemContent");
            }
            else if (name == "SettingsMenu_TiltPlus")
            {
                StoredSettings.Inst.SetTiltSensitivity(StoredSettings.Inst.TiltSensitivity + 0.05f);
                GameObjectsCache.Inst.SettingsMenu_TiltText.SendMessage("UpdateMenuItemContent");
            }
            else if (name == "GameMenu_Back")
            {
                // Balls are reset first when a goal screen is showing or about to show, before
                // moving to the pause menu.
                if (MenuManager.Inst.State == MenuManagerState.GameMenuGoal ||
                    MenuManager.Inst.TargetState == MenuManagerState.GameMenuGoal)
                {
                    BallsManager.Inst.ResetBalls(false, false);
                }

                MenuManager.Inst.SetTargetState(MenuManagerState.PauseMenu, MenuManagerState.GameMenu);
            }
            else if (name == "PauseMenu_Back")
            {
                if (StoredSettings.Inst.GamePlayStyle == GamePlayStyle.Arcade)
                {
                    MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenu, MenuManagerState.PauseMenu);
                }
                else if (StoredSettings.Inst.GamePlayStyle == GamePlayStyle.Classic)
                {
                    MenuManager.Inst.SetTargetState(MenuManagerState.MainMenu, MenuManagerState.PauseMenu);
                }
            }
            else if (name == "PauseMenu_Play")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.GameMenu, MenuManagerState.PauseMenu);
            }
            else if (name == "RateMenu_Yes")
            {
                StoredSettings.Inst.SetIsRated();

                InAppProductManager.Inst.Rate();

                MenuManager.Inst.SetTargetState(MenuManagerState.MainMenu, MenuManagerState.None);
            }
            else if (name == "RateMenu_No")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.MainMenu, MenuManagerState.None);
            }
            else if (name == "ArcadeModeMenu_Back")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.MainMenu, MenuManagerState.ArcadeModeMenu);
            }
            else if (name == "ArcadeModeMenu_Play")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenuStart, MenuManagerState.ArcadeModeMenu);
            }
            else if (name.StartsWith("ArcadeModeMenu_Level_"))
            {
                // Only levels with an index up to the highest played one can be chosen; a locked
                // level just flips the tile and changes nothing.
                var item = MenuManager.Inst.GetArcadeModeMenuItemBy(gameObject);

                if (item.LevelIndex <= StoredSettings.Inst.ArcadeMode_MaxPlayedLevel)
                {
                    StoredSettings.Inst.ArcadeMode_SetLevelToPlay(item.LevelIndex);

                    MenuManager.Inst.UpdateArcadeModeMenuItemsMaterials();
                }
                else
                {
                    _isRotate = true;
                }
            }
            else if (name == "ArcadeModeMenuStart_Play")
            {
                GameManager.Inst.ArcadeMode_Start();

                MenuManager.Inst.SetTargetState(MenuManagerState.GameMenu, MenuManagerState.ArcadeModeMenuStart);
            }
            else if (name == "ArcadeModeMenuStart_Back")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenu, MenuManagerState.ArcadeModeMenuStart);
            }
            else if (name == "ArcadeModeMenuFinish_Next")
            {
                // The return value picks the destination: true goes on to the start screen, false
                // back to the level list.
                if (StoredSettings.Inst.ArcadeMode_IncrementLevelToPlay())
                {
                    MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenuStart, MenuManagerState.ArcadeModeMenuFinish);
                }
                else
                {
                    MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenu, MenuManagerState.ArcadeModeMenuFinish);
                }
            }
            else if (name == "ArcadeModeMenuFinish_Repeat")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenuStart, MenuManagerState.ArcadeModeMenuFinish);
            }
            else if (name == "ArcadeModeMenuFinish_Back")
            {
                // Back also advances the level to play and ignores whether the increment
                // succeeded.
                StoredSettings.Inst.ArcadeMode_IncrementLevelToPlay();

                MenuManager.Inst.SetTargetState(MenuManagerState.ArcadeModeMenu, MenuManagerState.ArcadeModeMenuFinish);
            }
            else if (name == "ClassicModeMenuStart_Back")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.MainMenu, MenuManagerState.ClassicModeMenuStart);
            }
            else if (name == "ClassicModeMenuStart_Play")
            {
                GameManager.Inst.ClassicMode_Start();

                MenuManager.Inst.SetTargetState(MenuManagerState.GameMenu, MenuManagerState.ClassicModeMenuStart);
            }
            else if (name == "ClassicModeMenuFinish_Back")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.MainMenu, MenuManagerState.ClassicModeMenuFinish);
            }
            else if (name == "ClassicModeMenuFinish_Repeat")
            {
                MenuManager.Inst.SetTargetState(MenuManagerState.ClassicModeMenuStart, MenuManagerState.ClassicModeMenuFinish);
            }
            else if (_soundButtons.Contains(gameObject.name))
            {
                // Sound tiles flip too, and their click plays the kick sound with true as the
                // third argument instead of false, so the shared click at the end is skipped.
                _isRotate = true;

                SoundManager.Inst.Play(SoundType.Kick, 1, true);

                playClickSound = false;
            }
            else
            {
                _isRotate = true;
            }

            if (playClickSound)
            {
                SoundManager.Inst.Play(SoundType.Kick, 1, false);
            }
        }

        /// <summary>
        /// Redraws the tile from current state, chosen by its name; unlisted names leave the tile
        /// unchanged. Called from Awake, from onRotationSwitch and by other tiles through
        /// SendMessage.
        /// </summary>
        public void UpdateMenuItemContent()
        {
            if (name == "MainMenu_Sound" || name == "PauseMenu_Sound" || name == "ArcadeModeMenuStart_Sound" || name == "ClassicModeMenuStart_Sound" || name == "ClassicModeMenuFinish_Sound")
            {
                // Both faces get the same material, so the tile shows the current sound state at
                // either rest angle.
                var material = StoredSettings.Inst.IsSoundOn ? GameObjectsCache.Inst.Material_Button_SoundOn : GameObjectsCache.Inst.Material_Button_SoundOff;
                _frontGameObject.renderer.material = material;
                _backGameObject.renderer.material = material;
            }
            else if (name == "MainMenu_PlayStyle")
            {
                _textMesh.text = EnumerationsConverters.Inst.ConvertGamePlayStyle(StoredSettings.Inst.GamePlayStyle);
            }
            else if (name == "MainMenu_Camera")
            {
                _textMesh.text = StoredSettings.Inst.IsDynamicCamera ? "DYNAMIC VIEW" : "TOP VIEW";
            }
            else if (name == "SettingsMenu_MoveText")
            {
                // Stored as a fraction and shown as a percentage: 0.75 gives "75 %". The "###"
                // pattern rounds to whole numbers and prints 0 as just " %".
                _textMesh.text = String.Format("{0:###} %", StoredSettings.Inst.MovementSensitivity * 100);
            }
            else if (name == "SettingsMenu_TiltText")
            {
                _textMesh.text = String.Format("{0:###} %", StoredSettings.Inst.TiltSensitivity * 100);
            }
            else if (name == "ArcadeModeMenuStart_Level")
            {
                // The stored level index is zero-based and shown one-based, so index 0 reads
                // "LEVEL 1".
                _textMesh.text = String.Format("LEVEL {0}", StoredSettings.Inst.ArcadeMode_LevelToPlay + 1);
            }
            else if (name == "ArcadeModeMenuStart_OpponentSkills")
            {
                // The int cast truncates: 0.456 shows as "45%".
                _textMesh.text = String.Format("{0}%", (int)(GameManager.Inst.ArcadeMode_GetOpponentSkills() * 100));
            }
            else if (name == "ArcadeModeMenuStart_OpponentSpeed")
            {
                _textMesh.text = EnumerationsConverters.Inst.ConvertOpponentSpeed(StoredSettings.Inst.ArcadeMode_OpponentSpeed);
            }
            else if (name == "ArcadeModeMenuStart_Stars")
            {
                // Fast shows three stars, Normal two, and any other speed one.
                _frontGameObject.renderer.material = StoredSettings.Inst.ArcadeMode_OpponentSpeed == OpponentSpeed.Fast ? GameObjectsCache.Inst.Material_Stars3 :
                    StoredSettings.Inst.ArcadeMode_OpponentSpeed == OpponentSpeed.Normal ? GameObjectsCache.Inst.Material_Stars2 : GameObjectsCache.Inst.Material_Stars1;
            }
            else if (name == "ArcadeModeMenuFinish_Level")
            {
                _textMesh.text = String.Format("LEVEL {0}", StoredSettings.Inst.ArcadeMode_LevelToPlay + 1);
            }
            else if (name == "ArcadeModeMenuFinish_Text")
            {
                // Green when team 1 has won, red otherwise.
                _textMesh.text = GameManager.Inst.Score.Team1HasWon ? "YOU WIN" : "YOU LOSE";
                _textMesh.color = GameManager.Inst.Score.Team1HasWon ? new Color(0.0f, 0.4f, 0) : Color.red;
            }
            else if (name == "ClassicModeMenuStart_Mode")
            {
                _textMesh.text = EnumerationsConverters.Inst.ConvertClassicPlayStyleMode(StoredSettings.Inst.ClassicPlayStyleMode);
            }
            else if (name == "ClassicModeMenuFinish_Text")
            {
                _textMesh.text = GameManager.Inst.Score.Team1HasWon ? "YOU WIN" : "YOU LOSE";
                _textMesh.color = GameManager.Inst.Score.Team1HasWon ? new Color(0.0f, 0.4f, 0) : Color.red;
            }
            else if (name == "ClassicModeMenuFinish_BeginnerText")
            {
                // Each mode label is highlighted when it matches the stored classic mode; the T1
                // and T2 tiles next to it print the stored values.
                _textMesh.color = StoredSettings.Inst.ClassicPlayStyleMode == ClassicPlayStyleMode.Beginner ? _classicModeColorActive : _classicModeColorNormal;
            }
            else if (name == "ClassicModeMenuFinish_BeginnerT1")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_BeginnerT1.ToString();
            }
            else if (name == "ClassicModeMenuFinish_BeginnerT2")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_BeginnerT2.ToString();
            }
            else if (name == "ClassicModeMenuFinish_AdvancedText")
            {
                _textMesh.color = StoredSettings.Inst.ClassicPlayStyleMode == ClassicPlayStyleMode.Advanced ? _classicModeColorActive : _classicModeColorNormal;
            }
            else if (name == "ClassicModeMenuFinish_AdvancedT1")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_AdvancedT1.ToString();
            }
            else if (name == "ClassicModeMenuFinish_AdvancedT2")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_AdvancedT2.ToString();
            }
            else if (name == "ClassicModeMenuFinish_MasterText")
            {
                _textMesh.color = StoredSettings.Inst.ClassicPlayStyleMode == ClassicPlayStyleMode.Master ? _classicModeColorActive : _classicModeColorNormal;
            }
            else if (name == "ClassicModeMenuFinish_MasterT1")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_MasterT1.ToString();
            }
            else if (name == "ClassicModeMenuFinish_MasterT2")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_MasterT2.ToString();
            }
            else if (name == "ClassicModeMenuFinish_ExpertText")
            {
                _textMesh.color = StoredSettings.Inst.ClassicPlayStyleMode == ClassicPlayStyleMode.Expert ? _classicModeColorActive : _classicModeColorNormal;
            }
            else if (name == "ClassicModeMenuFinish_ExpertT1")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_ExpertT1.ToString();
            }
            else if (name == "ClassicModeMenuFinish_ExpertT2")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_ExpertT2.ToString();
            }
            else if (name == "ClassicModeMenuFinish_GodText")
            {
                _textMesh.color = StoredSettings.Inst.ClassicPlayStyleMode == ClassicPlayStyleMode.God ? _classicModeColorActive : _classicModeColorNormal;
            }
            else if (name == "ClassicModeMenuFinish_GodT1")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_GodT1.ToString();
            }
            else if (name == "ClassicModeMenuFinish_GodT2")
            {
                _textMesh.text = StoredSettings.Inst.ClassicMode_GodT2.ToString();
            }
        }

        /// <summary>
        /// Called once per side change during a flip. For toggle tiles it flips the stored setting,
        /// then redraws this tile from the new value; the speed tile also refreshes the stars tile,
        /// which shows the same setting. Other names only redraw.
        /// </summary>
        private void onRotationSwitch()
        {
            if (_soundButtons.Contains(name))
            {
                StoredSettings.Inst.ToggleSound();
            }
            else if (name == "MainMenu_PlayStyle")
            {
                StoredSettings.Inst.ToggleGamePlayStyle();
            }
            else if (name == "MainMenu_Camera")
            {
                StoredSettings.Inst.ToggleCameraMode();
            }
            else if (name == "ArcadeModeMenuStart_OpponentSpeed")
            {
                StoredSettings.Inst.ArcadeMode_ToggleOpponentSpeed();

                GameObjectsCache.Inst.ArcadeModeMenuStart_Stars.SendMessage("UpdateMenuItemContent");
            }
            else if (name == "ClassicModeMenuStart_Mode")
            {
                StoredSettings.Inst.ClassicMode_TogglePlayStyleMode();
            }

            UpdateMenuItemContent();
        }

        /// <summary>
        /// Hides the remove-ad tile once the ad manager is initialized and reports the ad-free
        /// state. An inactive object gets no more FixedUpdate calls, so nothing here shows it
        /// again.
        /// </summary>
        private void checkButtonsVisibility()
        {
            if (name == "MainMenu_RemoveAd")
            {
                if (gameObject.activeSelf && AdvertisementManager.Inst.IsInitialized && AdvertisementManager.Inst.State == AdvertisementManagerState.AdFree)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Builds the plane from the tracked angle rather than from the transform: the up vector
        /// turned by _rotation about X, through the tile's position. At 0 the normal points up and
        /// at 180 down, so a camera off the plane gives opposite results at the two rest angles.
        /// Needs a camera that Camera.main returns.
        /// </summary>
        private bool getPlaneSide()
        {
            Vector3 v = Vector3.up;
            v = Quaternion.AngleAxis(_rotation, Vector3.right) * v;

            var plane = new Plane(v, gameObject.transform.position);

            return plane.GetSide(Camera.main.transform.position);
        }
    }
}
