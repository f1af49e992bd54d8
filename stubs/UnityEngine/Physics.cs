// Stand-in for the Unity 4 engine (UnityEngine): the physics components the game's scripts read
// and drive. The start's physics step moves them; this file only holds their state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration
    }

    public enum JointDriveMode
    {
        Position,
        Velocity
    }

    /// <summary>
    /// Body whose position is its transform's position.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 velocity { get; set; }

        /// <summary>
        /// Acceleration added since the last physics step.
        /// </summary>
        internal Vector3 acceleration { get; set; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            acceleration += force;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; }
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; }
    }

    /// <summary>
    /// What a body that starts to touch a collider is told.
    /// </summary>
    public class Collision
    {
        public Collision(Collider collider, Vector3 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.rigidbody; } }
        public Vector3 relativeVelocity { get; private set; }
    }

    public struct JointDrive
    {
        public JointDriveMode mode;
        public float positionSpring;
        public float positionDamper;
        public float maximumForce;
    }

    public struct SoftJointLimit
    {
        public float limit;
    }

    /// <summary>
    /// Joint whose target position is a slide along secondaryAxis, within linearLimit.
    /// </summary>
    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public Vector3 secondaryAxis { get; set; }
        public SoftJointLimit linearLimit { get; set; }
        public JointDrive yDrive { get; set; }
        public JointDrive angularYZDrive { get; set; }
        public Vector3 targetPosition { get; set; }
        public Quaternion targetRotation { get; set; }
        public Vector3 targetAngularVelocity { get; set; }
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> _ignored = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Remembers that the pair must not collide.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            _ignored.Add((collider1, collider2));
            _ignored.Add((collider2, collider1));
        }

        internal static bool isIgnored(Collider collider1, Collider collider2)
        {
            return _ignored.Contains((collider1, collider2));
        }
    }
}
