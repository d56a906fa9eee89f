// Stand-in for Unity's rendering types (UnityEngine, UnityEngine.Rendering): renderers, materials, shaders,
// textures, meshes, fonts, text meshes, cameras, lights and lens flares hold plain values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }

    public enum ReflectionProbeUsage
    {
        Off,
        BlendProbes,
        BlendProbesAndSkybox,
        Simple
    }
}

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            // Any name gives a shader here, made on first request and reused after; Unity returns
            // null for a shader it cannot find.
            if (!_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader { name = name };
                _shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();

        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            this.shader = shader;
            _colors["_Color"] = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTexture = source.mainTexture;
            _colors = new Dictionary<string, Color>(source._colors);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public bool HasProperty(string propertyName)
        {
            // True for any color name set so far and for _MainTex, whatever the shader; in Unity
            // the answer depends on the properties of the material's shader.
            return _colors.ContainsKey(propertyName) || propertyName == "_MainTex";
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return _colors.TryGetValue(propertyName, out c) ? c : Color.black;
        }

        public void SetColor(string propertyName, Color value)
        {
            _colors[propertyName] = value;
        }
    }

    public class Renderer : Component
    {
        [System.NonSerialized]
        private Material _material;

        public bool enabled = true;
        public Material sharedMaterial;
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool useLightProbes = true;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;

        /// <summary>
        /// This renderer's own material: a copy of the shared one, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
                    sharedMaterial = _material;
                }
                return _material;
            }
            set
            {
                _material = value;
                sharedMaterial = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        public void BakeMesh(Mesh mesh)
        {
            // Only the name is copied and no vertices are baked, unlike Unity, which writes the
            // skinned mesh's current pose into the given mesh.
            if (mesh != null && sharedMesh != null)
            {
                mesh.name = sharedMesh.name;
            }
        }
    }

    public class Font : Object
    {
        public Material material;
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
        public Font font;
        public float characterSize = 1f;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// The first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera camera = (Camera)o;
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float range = 10f;
        public Color color = Color.white;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }

    public static class RenderSettings
    {
        public static float ambientIntensity = 1f;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}
