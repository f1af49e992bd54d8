/*
 * Runs the game's behaviours from a console. The constructor fixes the frame time, builds the
 * scene and records where each joint starts. Frame runs Start for behaviours not yet started, then
 * FixedUpdate, a physics step, Update and OnGUI. It then clears the one-frame input and sleeps to
 * hold about 20 ms of wall time a frame. Execute turns a typed command into input state and one or
 * more frames, and show prints the resulting state. The rest positions and the set of touching
 * pairs last across frames and are used only by the physics step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Assets.Scripts.Helpers;
using Assets.Scripts.Managers;
using Assets.Scripts.Managers.AdvertisementManagers;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Does the engine's part for the scene: runs the frames at the wall clock's pace, the physics
    /// step and the typed commands, and prints the screen.
    /// </summary>
    public class Engine
    {
        #region Fields

        /// <summary>
        /// Seconds a frame. The same 0.02 is Time.deltaTime, the physics integration step and the
        /// 20 ms frame pace.
        /// </summary>
        private const float DELTA_TIME = 0.02f;

        /// <summary>
        /// Each joint's world position when the engine was built; a rod's slide is its offset from
        /// this along the joint's secondaryAxis. Only joints present at construction are ever
        /// moved.
        /// </summary>
        private readonly Dictionary<ConfigurableJoint, Vector3> _rodRestPositions = new Dictionary<ConfigurableJoint, Vector3>();
        /// <summary>
        /// Sphere-box pairs that touched in the last step, so OnCollisionEnter fires once when a
        /// contact begins rather than every step it lasts.
        /// </summary>
        private readonly HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        /// <summary>
        /// Wall-clock time in milliseconds by which the next frame should end.
        /// </summary>
        private double _nextFrameAt;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the scene and wakes it; the first frame calls Start.
        /// </summary>
        public Engine()
        {
            // Set before Build so that behaviours woken during the build already see the frame
            // time.
            Time.deltaTime = DELTA_TIME;
            Scene.Build();
            foreach (ConfigurableJoint joint in UnityEngine.Object.FindObjectsOfType<ConfigurableJoint>())
            {
                _rodRestPositions[joint] = joint.transform.position;
            }
        }

        #endregion

        #region Frames

        //=====================
        // Frame
        //=====================
        /// <summary>
        /// One frame: Start where due, one fixed step and the physics step, one Update, one OnGUI;
        /// then the input of this frame is let go.
        /// </summary>
        public void Frame()
        {
            // The behaviours are found anew, so one added by an earlier command gets its Start
            // here; the started flag makes Start run once per behaviour.
            foreach (MonoBehaviour behaviour in activeBehaviours())
            {
                behaviour.wake();
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.invoke("Start");
                }
            }
            // FixedUpdate runs before the physics step, so velocities and joint targets set there
            // move bodies in this same frame.
            send("FixedUpdate");
            physicsStep();
            send("Update");
            // Cleared just before OnGUI, so show prints only this frame's drawing.
            GUI.drawn.Clear();
            send("OnGUI");

            // A press and key-downs last exactly one frame, while the mouse position, axes and
            // tilt persist until changed.
            Input.mouseButtonDown = false;
            Input.keysDown.Clear();

            // The game times a kick's hold and the ad refresh by the wall clock.
            _nextFrameAt = Math.Max(_nextFrameAt + DELTA_TIME * 1000, _clock.Elapsed.TotalMilliseconds - DELTA_TIME * 1000);
            // Lag beyond one frame is dropped instead of made up. From 0 with a frame ending at 5
            // ms, the next deadline is max(20, -15) = 20 and the wait is 15 ms. A frame ending at
            // 100 ms gives max(20, 80) = 80 and no sleep, and the next frame ending at 101 ms
            // gives max(100, 81) = 100, again no sleep.
            int wait = (int)(_nextFrameAt - _clock.Elapsed.TotalMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }

        /// <summary>
        /// Looked up again on every call, so behaviours added during one message are seen by the
        /// next send.
        /// </summary>
        private static MonoBehaviour[] activeBehaviours()
        {
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>();
        }

        /// <summary>
        /// Only behaviours on objects active in the hierarchy get the message; the optional
        /// argument is passed to each, as in the pause command's true.
        /// </summary>
        private static void send(string message, object argument = null)
        {
            foreach (MonoBehaviour behaviour in activeBehaviours())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.invoke(message, argument);
                }
            }
        }

        /// <summary>
        /// Bodies move by their velocity; each rod slides toward its joint's target along its slide
        /// axis, within the limit and at most its drive's force in units a second; a sphere that
        /// starts to touch a box tells its behaviours.
        /// </summary>
        private void physicsStep()
        {
            foreach (Rigidbody body in UnityEngine.Object.FindObjectsOfType<Rigidbody>())
            {
                // Acceleration counts for one step only. It is folded into the velocity and
                // cleared, so a push must be applied again each frame.
                body.velocity += body.acceleration * DELTA_TIME;
                body.acceleration = Vector3.zero;
                if (body.velocity != Vector3.zero)
                {
                    body.position += body.velocity * DELTA_TIME;
                }
            }

            foreach (KeyValuePair<ConfigurableJoint, Vector3> rod in _rodRestPositions)
            {
                ConfigurableJoint joint = rod.Key;
                // The joint's target is clamped into plus or minus the limit, so a target of 2 on
                // a limit of 1.5 aims at 1.5.
                float target = Mathf.Clamp(joint.targetPosition.y, -joint.linearLimit.limit, joint.linearLimit.limit);
                // The current slide is the rod's offset from rest projected on the slide axis. On
                // a rod whose axis is -x, a positive slide therefore lies toward -x.
                float current = Vector3.Dot(joint.transform.position - rod.Value, joint.secondaryAxis);
                float step = joint.yDrive.maximumForce * DELTA_TIME;
                // The rod moves at most one step toward the target and lands on it when close
                // enough. With maximumForce 30 the step is 0.6, so from 0 toward 1.5 it goes 0.6,
                // 1.2, then snaps to 1.5.
                float next = Math.Abs(target - current) <= step ? target : current + Math.Sign(target - current) * step;
                // The position is rebuilt from the rest point each step, so any other motion of
                // the rod, including its own body's velocity above, is discarded.
                joint.transform.position = rod.Value + joint.secondaryAxis * next;
            }

            BoxCollider[] boxes = UnityEngine.Object.FindObjectsOfType<BoxCollider>();
            foreach (SphereCollider sphere in UnityEngine.Object.FindObjectsOfType<SphereCollider>())
            {
                foreach (BoxCollider box in boxes)
                {
                    // A sphere is never tested against a box on its own object, nor against a pair
                    // marked ignored.
                    if (box.gameObject == sphere.gameObject || Physics.isIgnored(sphere, box))
                    {
                        continue;
                    }
                    if (!touches(sphere, box))
                    {
                        // Forgetting the pair once apart lets a later touch raise OnCollisionEnter
                        // again.
                        _touching.Remove((sphere, box));
                    }
                    else if (_touching.Add((sphere, box)))
                    {
                        // The relative velocity treats a box without a rigidbody as still.
                        Vector3 otherVelocity = box.rigidbody == null ? Vector3.zero : box.rigidbody.velocity;
                        var collision = new Collision(box, sphere.rigidbody.velocity - otherVelocity);
                        // Only the sphere's behaviours are told; the box's object gets no
                        // OnCollisionEnter.
                        foreach (MonoBehaviour behaviour in sphere.gameObject.GetComponents<MonoBehaviour>())
                        {
                            behaviour.invoke("OnCollisionEnter", collision);
                        }
                    }
                }
            }
        }

        private static bool touches(SphereCollider sphere, BoxCollider box)
        {
            Quaternion rotation = box.transform.rotation;
            Vector3 center = box.transform.position + rotation * box.center;
            Vector3[] axes = new[] { rotation * Vector3.right * box.size.x, rotation * Vector3.up * box.size.y, rotation * Vector3.forward * box.size.z };
            // These are the half extents of the world-axis-aligned bounds of the turned box, so
            // the test is against those bounds. A 0.2 by 1 by 0.3 box turned 90 degrees about up
            // has axes (0,0,-0.2), (0,1,0) and (0.3,0,0), giving half (0.15, 0.5, 0.1).
            Vector3 half = new Vector3(axes.Sum(v => Math.Abs(v.x)), axes.Sum(v => Math.Abs(v.y)), axes.Sum(v => Math.Abs(v.z))) / 2;
            Vector3 d = sphere.transform.position - center;
            Vector3 outside = new Vector3(Math.Max(Math.Abs(d.x) - half.x, 0), Math.Max(Math.Abs(d.y) - half.y, 0), Math.Max(Math.Abs(d.z) - half.z, 0));
            // Each axis keeps only the distance beyond the bounds, and the test compares its
            // squared length with the squared radius. A sphere of radius 0.18 at d = (0.3, 0, 0)
            // from that box is 0.15 out, and 0.0225 <= 0.0324, so it touches.
            return outside.sqrMagnitude <= sphere.radius * sphere.radius;
        }

        #endregion

        #region Commands

        //=====================
        // Execute
        //=====================
        /// <summary>
        /// Carries out one typed command; false after quit.
        /// </summary>
        public bool Execute(string line)
        {
            // Runs of spaces are dropped, and an empty or blank line does nothing and keeps the
            // loop going.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }

            // Commands are told apart by name and argument count, so "tap 10 20" is "tap/2". A
            // known name with the wrong count falls through to unknown command.
            switch (words[0] + "/" + (words.Length - 1))
            {
                case "wait/1":
                    // A count of zero or less runs no frame; text that is not an integer throws
                    // out of Execute.
                    for (int i = int.Parse(words[1]); i > 0; i--)
                    {
                        Frame();
                    }
                    break;
                case "click/1":
                    click(words[1]);
                    break;
                case "tap/2":
                    Input.mousePosition = new Vector3(number(words[1]), number(words[2]), 0);
                    Input.mouseButtonDown = true;
                    Frame();
                    break;
                case "mouse/2":
                    Input.mousePosition = new Vector3(number(words[1]), number(words[2]), 0);
                    Frame();
                    break;
                case "key/1":
                    KeyCode key;
                    // Key names must match a KeyCode member exactly, case included.
                    if (!Enum.TryParse(words[1], out key))
                    {
                        Console.WriteLine("refused: no key {0}", words[1]);
                        break;
                    }
                    Input.keysDown.Add(key);
                    Frame();
                    break;
                case "axis/2":
                    // Axis and tilt only set state and run no frame; the next frame-running
                    // command picks them up.
                    Input.axes[words[1]] = number(words[2]);
                    break;
                case "tilt/1":
                    Input.acceleration = new Vector3(number(words[1]), 0, -1);
                    break;
                case "pause/0":
                    // Nothing here ever sends OnApplicationPause with false.
                    send("OnApplicationPause", true);
                    Frame();
                    break;
                case "add/2":
                    // The added component's Start runs at the beginning of the next frame, through
                    // the started check in Frame.
                    add(words[1], words[2]);
                    break;
                case "show/0":
                    show();
                    break;
                case "quit/0":
                    // False ends the read loop in Main.
                    return false;
                default:
                    Console.WriteLine("unknown command: {0}", line);
                    break;
            }
            return true;
        }

        /// <summary>
        /// A tap on an active object: the mouse goes down this frame and the object is told.
        /// </summary>
        private void click(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Console.WriteLine("refused: no active object named {0}", name);
                return;
            }
            // The press is set before OnMouseDown, so the following frame's Update still sees the
            // button down. OnMouseDown reaches every behaviour on the object whatever the mouse
            // position is.
            Input.mouseButtonDown = true;
            foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
            {
                behaviour.invoke("OnMouseDown");
            }
            Frame();
        }

        private static void add(string componentName, string objectName)
        {
            // The first type with that simple name in any loaded assembly wins if names clash.
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(v => v.GetTypes())
                .FirstOrDefault(v => v.Name == componentName && typeof(MonoBehaviour).IsAssignableFrom(v));
            GameObject go = GameObject.Find(objectName);
            if (type == null || go == null)
            {
                Console.WriteLine("refused: no behaviour {0} or no active object {1}", componentName, objectName);
                return;
            }
            go.AddComponent(type);
        }

        private static float number(string text)
        {
            // Invariant culture makes "0.5" parse the same under any system locale.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Prints the screen: the menu, what the active objects show, the GUI of the last frame,
        /// the score, the ball, the camera and the ads.
        /// </summary>
        private static void show()
        {
            Console.WriteLine("menu: {0} (going to {1})", MenuManager.Inst.State, MenuManager.Inst.TargetState);
            foreach (GameObject go in GameObject.all.Where(v => v.activeInHierarchy))
            {
                // The children named Text and Front are the ones Scene gives each menu item.
                Transform text = go.transform.FindChild("Text");
                Transform front = go.transform.FindChild("Front");
                TextMesh textMesh = text == null ? null : text.GetComponent<TextMesh>();
                Renderer renderer = front == null ? null : front.GetComponent<Renderer>();
                if (textMesh != null || renderer != null)
                {
                    Console.WriteLine("  {0}:{1}{2}", go.name,
                        textMesh == null ? "" : string.Format(" \"{0}\" {1}", textMesh.text, textMesh.color),
                        renderer == null || renderer.material == null ? "" : " [" + renderer.material.name + "]");
                }
            }
            foreach (string drawn in GUI.drawn)
            {
                Console.WriteLine("  gui: {0}", drawn);
            }
            GameScore score = GameManager.Inst.Score;
            Console.WriteLine("score: you {0}/{1}, computer {2}/{3}", score.Team1, score.Team1_Max, score.Team2, score.Team2_Max);
            Console.WriteLine("ball: {0}", GameObject.Find("Ball").transform.position);
            Console.WriteLine("camera: {0} angles {1}", Camera.main.transform.position, Camera.main.transform.eulerAngles);
            Console.WriteLine("ads: {0}", AdvertisementManager.Inst.State);
        }

        #endregion
    }
}
