// Stand-in for the Unity engine, which is not to be had here: time, input, and the host's part
// (the frame loop, and keys and touches fed in place of a device).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static readonly List<Touch> s_touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        public static int touchCount
        {
            get { return s_touches.Count; }
        }

        public static Touch[] touches
        {
            get { return s_touches.ToArray(); }
        }
    }

    /// <summary>What the engine's player loop and the device do; called by the example and the tests.</summary>
    public static class Host
    {
        /// <summary>
        /// Runs one frame: Start for each running script that has not started, then Update for each,
        /// then the input moves on (keys are released, a new touch is held, a lifted one is gone).
        /// </summary>
        public static void Frame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.s_scene.ToArray())
            {
                behaviours.AddRange(gameObject.GetComponents<MonoBehaviour>());
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_started && behaviour.IsRunning())
                {
                    behaviour.m_started = true;
                    behaviour.SendMessage("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.m_started && behaviour.IsRunning())
                {
                    behaviour.SendMessage("Update");
                }
            }
            Input.s_keysDown.Clear();
            Input.s_touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < Input.s_touches.Count; ++i)
            {
                Input.s_touches[i] = new Touch { position = Input.s_touches[i].position, phase = TouchPhase.Stationary };
            }
        }

        /// <summary>Runs frames of the given length until the time has passed.</summary>
        public static void Run(float seconds, float frame = 1 / 60f)
        {
            for (float t = 0; t < seconds - frame / 2; t += frame)
            {
                Frame(frame);
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.s_keysDown.Add(key);
        }

        public static void TouchDown(Vector2 position)
        {
            Input.s_touches.Clear();
            Input.s_touches.Add(new Touch { position = position, phase = TouchPhase.Began });
        }

        public static void TouchUp(Vector2 position)
        {
            Input.s_touches.Clear();
            Input.s_touches.Add(new Touch { position = position, phase = TouchPhase.Ended });
        }

        /// <summary>Destroys every object, as loading an empty scene does, and resets time and input.</summary>
        public static void ClearScene()
        {
            foreach (GameObject gameObject in GameObject.s_scene.ToArray())
            {
                Object.Destroy(gameObject);
            }
            Time.timeScale = 1;
            Input.s_keysDown.Clear();
            Input.s_touches.Clear();
        }
    }
}
