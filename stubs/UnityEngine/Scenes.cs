// Stand-in for the Unity engine (not rebuilt): scenes. There are no scene files: the host registers a builder per
// scene name (stand-in only) and loading a scene runs it; written from how the game's scripts load and unload scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData _data;

        internal Scene(SceneData data)
        {
            _data = data;
        }

        public GameObject[] GetRootGameObjects()
        {
            var d = _data;
            return Engine.GameObjects.Where(g => g._scene == d && g._transform._parent == null && !g._destroyed).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a._data == b._data; }
        public static bool operator !=(Scene a, Scene b) { return a._data != b._data; }
        public bool Equals(Scene other) { return _data == other._data; }
        public override bool Equals(object other) { return other is Scene && Equals((Scene)other); }
        public override int GetHashCode() { return _data == null ? 0 : _data.Handle; }
    }

    public static class SceneManager
    {
        sealed class Pending
        {
            public AsyncOperation Op;
            public Action Run;
            public int Frame;
        }

        static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        static readonly List<Pending> _pending = new List<Pending>();

        /// <summary>Stand-in only: the builder creates the scene's objects when the scene is loaded.</summary>
        public static void RegisterScene(string name, Action builder)
        {
            _builders[name] = builder;
        }

        public static int sceneCount
        {
            get { return Engine.Scenes.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene(Engine.Scenes[index]);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // This loads at once, so the new scene's objects exist when the call returns, unlike
            // Unity, where LoadScene completes on the next frame.
            Load(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!_builders.ContainsKey(sceneName))
            {
                NotInBuild(sceneName);
                return null;
            }
            var op = new AsyncOperation();
            // The load runs in the next frame's RunPending, in request order, unlike Unity, where
            // an async load can take several frames.
            _pending.Add(new Pending { Op = op, Run = () => Load(sceneName, mode), Frame = Time.frameCount });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var d = Engine.Scenes.FirstOrDefault(s => s.Name == sceneName && s.Loaded);
            // Unloading the only loaded scene is allowed here and leaves no active scene; Unity
            // refuses to unload the last loaded scene.
            return Unload(d, sceneName);
        }

        static AsyncOperation Unload(SceneData d, string name)
        {
            if (d == null)
            {
                Debug.LogError("Scene to unload is invalid: " + name);
                return null;
            }
            var op = new AsyncOperation();
            _pending.Add(new Pending { Op = op, Run = () => UnloadNow(d), Frame = Time.frameCount });
            return op;
        }

        static void NotInBuild(string sceneName)
        {
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
        }

        static void Load(string name, LoadSceneMode mode)
        {
            Action builder;
            if (!_builders.TryGetValue(name, out builder))
            {
                NotInBuild(name);
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (var s in Engine.Scenes.ToList())
                {
                    UnloadNow(s);
                }
            }
            var scene = new SceneData { Name = name, Building = true, Loaded = true };
            Engine.Scenes.Add(scene);
            if (mode == LoadSceneMode.Single || Engine.ActiveScene == null)
            {
                Engine.ActiveScene = scene;
            }
            Engine.Building.Push(scene);
            Engine.BuilderDepth++;
            try
            {
                builder();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                Engine.BuilderDepth--;
                Engine.Building.Pop();
                scene.Building = false;
            }
            foreach (var root in new Scene(scene).GetRootGameObjects())
            {
                Engine.Refresh(root);
            }
        }

        static void UnloadNow(SceneData scene)
        {
            if (!scene.Loaded)
            {
                return;
            }
            foreach (var root in new Scene(scene).GetRootGameObjects())
            {
                Engine.DestroyNow(root);
            }
            scene.Loaded = false;
            Engine.Scenes.Remove(scene);
            if (Engine.ActiveScene == scene)
            {
                Engine.ActiveScene = Engine.Scenes.FirstOrDefault();
            }
        }

        /// <summary>Called at the start of each frame: finishes the loads / unloads asked for on earlier frames, in order.</summary>
        internal static void RunPending()
        {
            while (_pending.Count > 0)
            {
                var p = _pending[0];
                if (p.Frame >= Time.frameCount)
                {
                    return;
                }
                _pending.RemoveAt(0);
                p.Run();
                p.Op.Finish();
            }
        }

        internal static void ResetScenes()
        {
            _pending.Clear();
        }
    }
}
