using Assets.Scripts.Helpers;
using UnityEngine;

namespace Assets.Scripts.Cameras
{
    /// <summary>
    /// Camera moving and rotating in the game.
    /// </summary>
    public class CameraPro
    {
        #region Constructors

        /// <summary>
        /// The first access to Inst needs Camera.main to exist. It starts the camera at the top
        /// pose, and the smoothed koeff starts at 0 to match.
        /// </summary>
        private CameraPro()
        {
            Entries.PositionRotationEntry top = GSettings.Inst.GetCameraTop();
            Camera.main.transform.position = top.Position;
            Camera.main.transform.rotation = top.Rotation;

            _internalStartFinishKoeff = 0;
        }

        #endregion
    
        #region Public Properties

        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static CameraPro Inst
        {
            get
            {
                // Check if instance was already created.
                if (_inst == null)
                {
                    // Create.
                    _inst = new CameraPro();
                }

                // Return instance.
                return _inst;
            }
        }

        //===========================
        // StartFinishKoeff
        //===========================
        /// <summary>
        /// Set or get 0-1 start-finish koefficient position between up and bottom camera rotation.
        /// </summary>
        public float StartFinishKoeff { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Set new start-finish koeff 0-1 position between up and bottom camera rotation.
        /// </summary>
        /// <param name="koeff">0-1</param>
        public void SetStartFinishKoeff(float koeff)
        {
            // Only the target changes here; FixedUpdate eases the camera toward it.
            StartFinishKoeff = Mathf.Clamp01(koeff);
        }

        /// <summary>
        /// Unity3d.Behaviours.FixedUpdate() that calls every constant time to update camera positions and rotation. 
        /// This is analog to MonoBehaviour.FixedUpdate() method, but this Camera class is not extended from MonoBehaviour.
        /// </summary>
        public void FixedUpdate()
        {
            // Each step closes 10% of the remaining gap, so from 0 toward 1 the smoothed value
            // reads 0.1, then 0.19, then 0.271.
            _internalStartFinishKoeff = Mathf.Lerp(_internalStartFinishKoeff, StartFinishKoeff, 0.1f);

            // The snap branches run only when both the target and the smoothed value are exactly 0
            // or exactly 1. The top pose is re-read each step, so a change of advertisement state
            // moves the camera.
            if (_internalStartFinishKoeff == 0 && StartFinishKoeff == 0)
            {
                Entries.PositionRotationEntry top = GSettings.Inst.GetCameraTop();
                // Writes happen only when the transform differs from the pose.
                if (Camera.main.transform.position != top.Position)
                {
                    Camera.main.transform.position = top.Position;
                }
                if (Camera.main.transform.rotation != top.Rotation)
                {
                    Camera.main.transform.rotation = top.Rotation;
                }
            }
            else if (_internalStartFinishKoeff == 1 && StartFinishKoeff == 1)
            {
                Entries.PositionRotationEntry bottom = GSettings.Inst.GetCameraBottom();
                if (Camera.main.transform.position != bottom.Position)
                {
                    Camera.main.transform.position = bottom.Position;
                }
                if (Camera.main.transform.rotation != bottom.Rotation)
                {
                    Camera.main.transform.rotation = bottom.Rotation;
                }
            }
            else
            {
                // Between the ends, the camera is interpolated from both poses every step, even
                // when the pose has not changed.
                Entries.PositionRotationEntry top = GSettings.Inst.GetCameraTop();
                Entries.PositionRotationEntry bottom = GSettings.Inst.GetCameraBottom();

                // Vector3.Slerp follows an arc around the origin, not a straight line between the
                // two positions.
                Vector3 position = Vector3.Slerp(top.Position, bottom.Position, _internalStartFinishKoeff);
                Quaternion rotation = Quaternion.Slerp(top.Rotation, bottom.Rotation, _internalStartFinishKoeff);

                Camera.main.transform.position = position;
                Camera.main.transform.rotation = rotation;
            }
        }

        #endregion

        #region Private Fields

        // Singleton instance.
        private static CameraPro _inst;

        //===========================
        // _internalStartFinishKoeff
        //===========================
        // Internal use variable to make motion of start finish koeff smoother and relaxed.
        private float _internalStartFinishKoeff;

        #endregion
    }
}
