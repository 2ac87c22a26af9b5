// Stand-in for the Unity engine (not rebuilt): the frame loop (EngineLoop, stand-in only), Time, coroutines and
// their yield instructions, written from how the game's scripts and the host use them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Stand-in only: the host drives the engine one fixed frame at a time.</summary>
    public static class EngineLoop
    {
        public const float FixedDeltaTime = 1f / 60f;

        public static void Step()
        {
            // deltaTime here is always 1/60 s times timeScale (about 0.00833 at timeScale 0.5),
            // unlike Unity, where it is the measured time of the last frame.
            float dt = FixedDeltaTime * Time.timeScale;
            Time.frameCount++;
            Time.deltaTime = dt;
            Engine.Now += dt;
            Input.BeginFrame();
            SceneManagement.SceneManager.RunPending();
            Engine.RunStarts();
            Engine.RunUpdate("Update");
            Engine.RunInvokes();
            Engine.RunCoroutines(false);
            Engine.RunUpdate("LateUpdate");
            Engine.RunCoroutines(true);
            Engine.RunDestroys();
            Input.EndFrame();
        }

        /// <summary>Forgets every object, scene, coroutine, time and input (registered scene builders stay).</summary>
        public static void Reset()
        {
            Engine.Clear();
            Time.ResetTime();
            Input.ResetInput();
            Screen.SetResolution(1080, 1920, false);
            SceneManagement.SceneManager.ResetScenes();
            EventSystems.EventSystem.ResetSystems();
            PlayerPrefs.Forget();
            AudioSource.PlayedLog.Clear();
            Random.InitState(0);
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }

        internal static void ResetTime()
        {
            timeScale = 1f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            Frame,
            Seconds,
            EndOfFrame,
            Condition
        }

        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal bool _done;
        internal WaitKind _wait;
        internal int _resumeFrame;
        internal double _resumeAt;
        internal Func<bool> _condition;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal void Stop()
        {
            _done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool _done;

        public bool isDone
        {
            get { return _done; }
        }

        internal void Finish()
        {
            _done = true;
        }
    }
}
