using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// What the scene builders make over and over: objects placed under a parent, gaze buttons, texts, sounds and
    /// blank placeholder art; and the prefabs, inactive templates kept across scene loads as Unity keeps assets.
    /// </summary>
    internal static class Kit
    {
        public static readonly int UiLayer = LayerMask.NameToLayer("UI");

        private static GameObject _Prefabs;
        private static readonly Dictionary<string, GameObject> _PrefabCache = new Dictionary<string, GameObject>();

        public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        public static GameObject Obj(string name, Transform parent, Vector3 position)
        {
            return Obj(name, parent, position.x, position.y, position.z);
        }

        public static GameObject Inactive(GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// A template that a script instantiates: made once, inactive in hierarchy under a kept root, as an asset.
        /// </summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            if (_Prefabs == null)
            {
                _PrefabCache.Clear();
                _Prefabs = new GameObject("Prefabs");
                _Prefabs.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(_Prefabs);
            }
            GameObject prefab;
            if (!_PrefabCache.TryGetValue(name, out prefab) || prefab == null)
            {
                prefab = Obj(name, _Prefabs.transform);
                build(prefab);
                _PrefabCache[name] = prefab;
            }
            return prefab;
        }

        public static Material Material(string name)
        {
            return new Material(Shader.Find("Standard")) { name = name };
        }

        /// <summary>
        /// A blank placeholder model: a mesh renderer with its own material.
        /// </summary>
        public static MeshRenderer Model(GameObject go)
        {
            MeshRenderer renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = Material(go.name);
            return renderer;
        }

        public static BoxCollider Box(GameObject go, float width = 1f, float height = 1f, float depth = 1f)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.size = new Vector3(width, height, depth);
            return box;
        }

        public static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }

        public static AudioSource Source(GameObject go, string clip, float seconds, bool playOnAwake = false, bool loop = false)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = Clip(clip, seconds);
            source.playOnAwake = playOnAwake;
            source.loop = loop;
            return source;
        }

        public static AudioSource Sound(string name, Transform parent, float seconds, bool playOnAwake = false, bool loop = false)
        {
            return Source(Obj(name, parent), name, seconds, playOnAwake, loop);
        }

        /// <summary>
        /// A sound that scripts instantiate where it plays: it plays on awake and goes after its clip.
        /// </summary>
        public static GameObject SoundPrefab(string name, float seconds)
        {
            return Prefab(name, go =>
            {
                Source(go, name, seconds, true);
                go.AddComponent<TimedDestroy>().destroyDelay = seconds;
            });
        }

        /// <summary>
        /// An effect that scripts instantiate: a particle burst that goes after its lifetime.
        /// </summary>
        public static GameObject EffectPrefab(string name, float seconds = 1f)
        {
            return Prefab(name, go =>
            {
                ParticleSystem particles = go.AddComponent<ParticleSystem>();
                particles.loop = false;
                particles.duration = seconds;
                particles.lifetime = seconds;
                go.AddComponent<TimedDestroy>().destroyDelay = seconds;
            });
        }

        public static Text Label(string name, Transform parent, string text, float x = 0f, float y = 0f, float z = 0f)
        {
            Text label = Obj(name, parent, x, y, z).AddComponent<Text>();
            label.text = text;
            return label;
        }

        public static Image Picture(string name, Transform parent, float x = 0f, float y = 0f, float z = 0f)
        {
            Image image = Obj(name, parent, x, y, z).AddComponent<Image>();
            image.sprite = new Sprite { name = name };
            return image;
        }

        public static TextMesh Mesh(string name, Transform parent, string text, float x = 0f, float y = 0f, float z = 0f)
        {
            TextMesh mesh = Obj(name, parent, x, y, z).AddComponent<TextMesh>();
            mesh.text = text;
            mesh.font = new Font { name = "Font", material = Material("Font") };
            return mesh;
        }

        /// <summary>
        /// A button that the gaze selects on the UI layer: a collider, a Button wired to onClick and a caption.
        /// TItem is the gaze item on it (ScaleItem, UiBaseItem, ArrowItem…); null for none.
        /// </summary>
        public static Button GazeButton<TItem>(string name, Transform parent, float x, float y, float z, string caption, UnityAction onClick)
            where TItem : Component
        {
            GameObject go = Obj(name, parent, x, y, z);
            go.layer = UiLayer;
            Box(go, 1.2f, 0.4f, 0.1f);
            Button button = go.AddComponent<Button>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            if (typeof(TItem) != typeof(Component))
            {
                go.AddComponent<TItem>();
            }
            Label(name + "Text", go.transform, caption);
            return button;
        }

        /// <summary>
        /// The event trigger that the VR kit's pointer drives: pointer enter and exit call the given actions.
        /// </summary>
        public static EventTrigger PointerTrigger(GameObject go, UnityAction enter, UnityAction exit)
        {
            EventTrigger trigger = go.AddComponent<EventTrigger>();
            EventTrigger.Entry onEnter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
            onEnter.callback.AddListener(data => enter());
            EventTrigger.Entry onExit = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };
            onExit.callback.AddListener(data => exit());
            trigger.triggers.Add(onEnter);
            trigger.triggers.Add(onExit);
            return trigger;
        }
    }
}
