// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): scenes that the host registers by name and
// build index and builds in code when they load; single loads replace every scene but DontDestroyOnLoad, additive
// loads add one. LoadScene and unloads happen at the end of the frame; LoadSceneAsync takes half a second.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    internal sealed class SceneData
    {
        internal string name;
        internal int buildIndex;
        internal Action build;
        internal bool isLoaded;
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data)
        {
            this.data = data;
        }

        public string name
        {
            get { return data == null ? null : data.name; }
        }

        public bool isLoaded
        {
            get { return data != null && data.isLoaded; }
        }
    }

    public static class SceneManager
    {
        private static readonly List<SceneData> _registered = new List<SceneData>();
        /// <summary>
        /// Every async load waits this fixed number of frames whatever the scene holds; in Unity
        /// the wait depends on the loading work.
        /// </summary>
        private const int AsyncLoadFrames = 25;

        private static readonly List<Operation> _operations = new List<Operation>();

        internal static SceneData buildingScene;
        internal static SceneData activeScene = new SceneData { name = "Untitled", buildIndex = -1, isLoaded = true };
        internal static readonly SceneData dontDestroyOnLoadScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, isLoaded = true };

        /// <summary>
        /// Puts a scene in the build settings: the host's code that builds its objects, under its name and build
        /// index. Not a Unity member: it stands for the scene files and the build settings.
        /// </summary>
        public static void Register(int buildIndex, string name, Action build)
        {
            _registered.RemoveAll(x => x.buildIndex == buildIndex || x.name == name);
            _registered.Add(new SceneData { name = name, buildIndex = buildIndex, build = build });
        }

        public static Scene GetActiveScene()
        {
            return new Scene(activeScene);
        }

        public static Scene GetSceneByName(string name)
        {
            // Returns a registered scene even when it is not loaded; Unity searches only loaded
            // scenes and gives an invalid scene otherwise.
            return new Scene(_registered.Find(x => x.name == name));
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Load(_registered.Find(x => x.name == sceneName), sceneName, mode, 0);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Load(_registered.Find(x => x.buildIndex == sceneBuildIndex), sceneBuildIndex.ToString(), mode, 0);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Load(_registered.Find(x => x.name == sceneName), sceneName, mode, AsyncLoadFrames);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData scene = _registered.Find(x => x.name == sceneName);
            if (scene == null || !scene.isLoaded)
            {
                throw new ArgumentException("Scene to unload is invalid");
            }
            // Nothing here stops the last loaded scene from being unloaded, which Unity refuses.
            return Enqueue(0, () =>
            {
                Engine.DestroyScene(scene);
                scene.isLoaded = false;
            });
        }

        private static AsyncOperation Load(SceneData scene, string label, LoadSceneMode mode, int frames)
        {
            if (scene == null)
            {
                Debug.LogError("Scene '" + label + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return Enqueue(frames, () =>
            {
                if (mode == LoadSceneMode.Single)
                {
                    foreach (SceneData loaded in _registered)
                    {
                        if (loaded.isLoaded)
                        {
                            Engine.DestroyScene(loaded);
                            loaded.isLoaded = false;
                        }
                    }
                    Engine.DestroyScene(activeScene);
                    activeScene = scene;
                }
                scene.isLoaded = true;
                Engine.BuildScene(scene);
            });
        }

        private static AsyncOperation Enqueue(int frames, Action action)
        {
            Operation operation = new Operation { readyFrame = Time.frameCount + frames, action = action };
            _operations.Add(operation);
            return operation;
        }

        /// <summary>
        /// Carries out, in the order asked, the loads and unloads whose time has come.
        /// </summary>
        internal static void ProcessOperations()
        {
            while (_operations.Count > 0 && _operations[0].readyFrame <= Time.frameCount)
            {
                Operation next = _operations[0];
                _operations.RemoveAt(0);
                next.action();
                next.isDone = true;
            }
        }

        private sealed class Operation : AsyncOperation
        {
            internal int readyFrame;
            internal Action action;
        }

        internal static void ResetScenes()
        {
            _operations.Clear();
            foreach (SceneData scene in _registered)
            {
                scene.isLoaded = false;
            }
            activeScene = new SceneData { name = "Untitled", buildIndex = -1, isLoaded = true };
        }
    }
}
