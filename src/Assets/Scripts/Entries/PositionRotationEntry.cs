using UnityEngine;

namespace Assets.Scripts.Entries
{
    /// <summary>
    /// Vector3 position and quaternion rotation.
    /// </summary>
    public class PositionRotationEntry
    {
        #region Constructors

        /// <summary>
        /// Initializes new instance of PositionRotationEntry class.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="rotation">Rotation as Quaternion.</param>
        public PositionRotationEntry(Vector3 position, Quaternion rotation)
        {
            // Values are fixed after construction.
            this.Position = position;
            this.Rotation = rotation;
        }

        /// <summary>
        /// Initializes new instance of PositionRotationEntry class.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="eulerRotation">Euler rotation.</param>
        public PositionRotationEntry(Vector3 position, Vector3 eulerRotation)
        {
            this.Position = position;
            // Converted once. Example: (82, 0, 0) is an 82 degree pitch about x.
            this.Rotation = Quaternion.Euler(eulerRotation);
        }

        #endregion

        #region Public Properties

        //=====================
        // Position
        //=====================
        /// <summary>
        /// Position.
        /// </summary>
        public Vector3 Position { get; private set; }

        //=====================
        // Rotation
        //=====================
        /// <summary>
        /// Rotation.
        /// </summary>
        public Quaternion Rotation { get; private set; }

        #endregion
    }
}
