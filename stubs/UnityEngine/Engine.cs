// Stand-in for the Unity engine's player loop: the live objects, the lifecycle messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy), coroutines, Destroy, Instantiate and scene loading. Not a Unity class:
// the host calls Step once a frame and Reset between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Components that the engine advances once a frame after the coroutines (animators, particles, audio).
    /// </summary>
    internal interface ITickable
    {
        void Tick();
    }

    public static class Engine
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> _delayedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Object> _destroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo[]> _methods = new Dictionary<string, MethodInfo[]>();
        private static int _loading;

        internal static bool IsLoading
        {
            get { return _loading > 0; }
        }

        internal static void Register(GameObject go)
        {
            go.sceneData = SceneManager.buildingScene ?? SceneManager.activeScene;
            _objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            _objects.RemoveAll(x => x.destroyed);
            return new List<GameObject>(_objects);
        }

        /// <summary>
        /// Runs one frame of dt seconds: physics, Start, Update, coroutines, animators and particles, LateUpdate,
        /// end-of-frame coroutines, destruction and the scene loads asked for during the frame.
        /// </summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Physics.Step(Time.deltaTime);

            List<Behaviour> behaviours = ActiveBehaviours();
            foreach (Behaviour b in behaviours)
            {
                if (!b.started && b.awoken && b.isActiveAndEnabled)
                {
                    b.started = true;
                    if (b is MonoBehaviour mb)
                    {
                        Message(mb, "Start", null, false);
                    }
                }
            }
            CallAll(behaviours, "Update");
            ResumeCoroutines(false);
            foreach (GameObject go in LiveObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c is ITickable t && !c.destroyed)
                        {
                            t.Tick();
                        }
                    }
                }
            }
            CallAll(behaviours, "LateUpdate");
            ResumeCoroutines(true);
            ProcessDestroys();
            SceneManager.ProcessOperations();
            Input.EndFrame();
        }

        /// <summary>
        /// Destroys every object, every scene and all pending work, and sets the clock back: a fresh engine.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            _objects.Clear();
            _coroutines.Clear();
            _delayedDestroys.Clear();
            _destroyQueue.Clear();
            SceneManager.ResetScenes();
            Time.ResetClock();
            Input.ReleaseAll();
            AudioListener.pause = false;
            RenderSettings.ambientIntensity = 1f;
        }

        private static List<Behaviour> ActiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in LiveObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour b)
                        {
                            list.Add(b);
                        }
                    }
                }
            }
            return list;
        }

        private static void CallAll(List<Behaviour> behaviours, string method)
        {
            foreach (Behaviour b in behaviours)
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Message((MonoBehaviour)b, method, null, false);
                }
            }
        }

        // ---------------------------------------------------------------- messages

        private static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.FullName + "::" + name;
            MethodInfo[] found;
            if (!_methods.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                // The most derived declaration wins, as a private method in a subclass hides the base one.
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsAbstract && !list.Exists(x => x.GetParameters().Length == m.GetParameters().Length))
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                _methods[key] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls the named method on the behaviour, with the value when the method takes one; a method that
        /// returns an IEnumerator runs as a coroutine. Returns whether the behaviour had such a method.
        /// </summary>
        internal static bool Message(MonoBehaviour target, string name, object value, bool withValue)
        {
            MethodInfo method = null;
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && withValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    method = m;
                    break;
                }
                if (ps.Length == 0)
                {
                    method = m;
                }
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                object result = method.Invoke(target, method.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine)
                {
                    target.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !c.destroyed)
                {
                    received |= Message(mb, name, value, true);
                }
            }
            return received;
        }

        // ---------------------------------------------------------------- activation

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(required.m_Type0) == null)
                {
                    AddComponent(go, required.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            if (!IsLoading && go.activeInHierarchy)
            {
                Activate(c);
            }
            return c;
        }

        private static void Activate(Component c)
        {
            try
            {
                c.EngineActivate();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Sends Awake and OnEnable down a hierarchy that has just become active.
        /// </summary>
        internal static void ActivateHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed && go.activeInHierarchy)
                {
                    Activate(c);
                }
            }
            foreach (Transform child in go.transform.ChildrenSnapshot())
            {
                ActivateHierarchy(child.gameObject);
            }
        }

        private static void DeactivateHierarchy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                c.EngineDeactivate();
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null, null);
                }
            }
            foreach (Transform child in go.transform.ChildrenSnapshot())
            {
                if (child.gameObject.activeSelf)
                {
                    DeactivateHierarchy(child.gameObject);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (IsLoading || wasActive == isActive)
            {
                return;
            }
            if (isActive)
            {
                ActivateHierarchy(go);
            }
            else
            {
                DeactivateHierarchy(go);
            }
        }

        // ---------------------------------------------------------------- destruction

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null))
            {
                return;
            }
            if (t > 0f)
            {
                _delayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
            else
            {
                _destroyQueue.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, float> pair in _delayedDestroys.ToArray())
            {
                if (pair.Value <= Time.time)
                {
                    _delayedDestroys.Remove(pair);
                    _destroyQueue.Add(pair.Key);
                }
            }
            while (_destroyQueue.Count > 0)
            {
                Object obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    DeactivateHierarchy(go);
                }
                SendOnDestroy(go);
                go.transform.SetParent(null, true);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                if (c.gameObject.activeInHierarchy)
                {
                    c.EngineDeactivate();
                }
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null, null);
                    if (mb.awoken)
                    {
                        Message(mb, "OnDestroy", null, false);
                    }
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void SendOnDestroy(GameObject go)
        {
            foreach (Transform child in go.transform.ChildrenSnapshot())
            {
                SendOnDestroy(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null, null);
                    if (mb.awoken)
                    {
                        Message(mb, "OnDestroy", null, false);
                    }
                }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.sceneData = SceneManager.dontDestroyOnLoadScene;
        }

        // ---------------------------------------------------------------- finding

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        // ---------------------------------------------------------------- scenes

        /// <summary>
        /// Builds a scene with the given code: the objects it makes belong to the scene, and Awake and OnEnable
        /// are sent only once all of them exist, as when Unity loads a scene.
        /// </summary>
        internal static void BuildScene(SceneData scene)
        {
            SceneData previous = SceneManager.buildingScene;
            SceneManager.buildingScene = scene;
            int first = _objects.Count;
            _loading++;
            try
            {
                scene.build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _loading--;
                SceneManager.buildingScene = previous;
            }
            List<GameObject> created = _objects.GetRange(first, _objects.Count - first);
            foreach (GameObject go in created)
            {
                if (go.transform.parent == null && !go.destroyed)
                {
                    ActivateHierarchy(go);
                }
            }
        }

        internal static void DestroyScene(SceneData scene)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parent == null && go.sceneData == scene)
                {
                    DestroyNow(go);
                }
            }
        }

        // ---------------------------------------------------------------- instantiate

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null)
            {
                // Any other Object, such as a ScriptableObject, comes back here as the same
                // instance, whereas Unity's Instantiate returns a new copy of it.
                return original;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            _loading++;
            GameObject clone;
            try
            {
                clone = CloneObject(source, map);
                clone.name = source.name + "(Clone)";
                clone.transform.localPosition = position ?? source.transform.position;
                clone.transform.localRotation = rotation ?? source.transform.rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component from && !(from is Transform))
                    {
                        CopyFields(from, (Component)pair.Value, map);
                    }
                }
            }
            finally
            {
                _loading--;
            }
            ActivateHierarchy(clone);
            return (T)map[original];
        }

        private static GameObject CloneObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeSelfValue = source.activeSelfValue;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localRotation = source.transform.localRotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (!(c is Transform) && !c.destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.gameObject = clone;
                    clone.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.transform.ChildrenSnapshot())
            {
                GameObject childClone = CloneObject(child.gameObject, map);
                childClone.transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        private static readonly object Skip = new object();

        /// <summary>
        /// Copies the serialized fields as Unity does: public or [SerializeField] fields of the project's scripts,
        /// all own fields of the engine's components; references into the cloned hierarchy point at the clones.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((engineType && !f.IsDefined(typeof(NonSerializedAttribute), false)) || IsSerialized(f))
                    {
                        object value = CloneValue(f.GetValue(from), map, engineType);
                        if (value != Skip)
                        {
                            f.SetValue(to, value);
                        }
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map, bool shallow)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, shallow), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, map, shallow));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate) && !(type.Namespace ?? "").StartsWith("System"))
            {
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(copy, CloneValue(f.GetValue(value), map, shallow));
                    }
                }
                return copy;
            }
            return shallow ? value : Skip;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, bool nested)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, nested);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.done)
            {
                return;
            }
            if (!more)
            {
                co.done = true;
                // A routine that waits for this one goes on at once, in the same frame.
                foreach (Coroutine waiting in _coroutines.ToArray())
                {
                    if (waiting.child == co && !waiting.done)
                    {
                        Advance(waiting);
                    }
                }
                return;
            }
            co.Wait(co.routine.Current);
            if (co.routine.Current is IEnumerator nested && !(nested is CustomYieldInstruction))
            {
                co.child = StartCoroutine(co.owner, nested, true);
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.done)
                {
                    continue;
                }
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.Stop();
                }
                else if (co.Ready(endOfFrame))
                {
                    Advance(co);
                }
            }
            _coroutines.RemoveAll(x => x.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine coroutine)
        {
            foreach (Coroutine co in _coroutines)
            {
                if (ReferenceEquals(co.owner, owner) && (routine == null || co.routine == routine) && (coroutine == null || co == coroutine))
                {
                    co.Stop();
                }
            }
        }
    }
}
