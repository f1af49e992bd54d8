/*
 * On each collision of this ball, either clears the ball's direction or, when a player object hits
 * it, passes the player and ball to BallsManager.
 */
using Assets.Scripts.Enumerations;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers;
using UnityEngine;

namespace Assets.Scripts.MonoBehaviours
{
    public class BallCollisionBehaviour : MonoBehaviour
    {
        public void OnCollisionEnter(Collision collision)
        {
            var ball = BallsManager.Inst.GetBallByRigidBody(rigidbody);

            // Contact with the object named Base returns before the sound plays, so it is silent.
            if (collision.collider != null && collision.collider.name == "Base")
            {
                ball.ReleaseBallDirection();
                return;
            }

            // Volume grows with impact speed: a speed of 7.5 gives 0.5, and 15 or more gives full
            // volume.
            SoundManager.Inst.Play(SoundType.Shot, Mathf.Clamp01(collision.relativeVelocity.magnitude / 15f));

            if (collision.rigidbody != null && collision.rigidbody.name.StartsWith("Player_"))
            {
                var player = RodsManager.Inst.GetPlayerByRigidBody(collision.rigidbody);

                BallsManager.Inst.HandleBallHitByPlayer(player, ball);
            }
            else
            {
                ball.ReleaseBallDirection();
            }
        }
    }
}
