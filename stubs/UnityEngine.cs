// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): the members the mod and the Valheim stand-in use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> loaded = new List<Object>();

        public Object()
        {
            loaded.Add(this);
        }

        public virtual string name { get; set; }

        /// <summary>
        /// This only tests for a null reference; Unity's operator also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object => (T)original.Copy();

        internal virtual Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            loaded.Add(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Like Unity, runs the new component's Awake.
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// This includes components on every descendant whatever its activeSelf, whereas Unity's
        /// overload without arguments skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            GetComponents<T>().Concat(transform.Cast<Transform>().SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        internal override Object Copy()
        {
            GameObject copy = Copy(null);
            copy.name = name + "(Clone)";
            return copy;
        }

        /// <summary>
        /// Copies made here run no Awake, so a cloned SpawnSystem, for example, never joins its
        /// instance list; Unity's Instantiate runs Awake on active copies.
        /// </summary>
        private GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { layer = layer, tag = tag, activeSelf = activeSelf };
            Transform t = copy.transform;
            t.parent = parent;
            t.localPosition = transform.localPosition;
            t.localEulerAngles = transform.localEulerAngles;
            t.localScale = transform.localScale;
            t.forward = transform.forward;
            foreach (Component c in components.Skip(1))
            {
                // MemberwiseClone copies fields shallowly, so references inside the copied
                // hierarchy, such as a SkinnedMeshRenderer's bones and rootBone or a LODGroup's
                // renderers, still point at the original's objects. Unity remaps such references
                // to the clone's own objects.
                Component cc = (Component)c.Copy();
                cc.gameObject = copy;
                copy.components.Add(cc);
            }
            foreach (Transform child in transform)
                child.gameObject.Copy(t);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform m_parent;
        /// <summary>
        /// Here forward is a stored field that nothing links to localEulerAngles, so setting one
        /// leaves the other unchanged; in Unity, forward is derived from the rotation.
        /// </summary>
        public Vector3 localPosition, localEulerAngles, localScale = Vector3.one, forward = new Vector3(0, 0, 1);

        public Transform parent
        {
            get => m_parent;
            set
            {
                m_parent?.children.Remove(this);
                m_parent = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // This adds the parent's position only and ignores the parent's rotation and scale,
            // which Unity applies. For example, localPosition (1,0,0) under a parent at (10,0,0)
            // with scale 2 gives (11,0,0) here but (12,0,0) in Unity.
            get => m_parent ? m_parent.position + localPosition : localPosition;
            set => localPosition = m_parent ? value - m_parent.position : value;
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class MonoBehaviour : Component
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() => Object.loaded.OfType<T>().ToArray();

        public static Object[] FindObjectsOfTypeAll(Type type) => Object.loaded.Where(type.IsInstanceOfType).ToArray();
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);

        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3 : IFormattable
    {
        public float x, y, z;
        public static readonly Vector3 one = new Vector3(1, 1, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public override string ToString() => ToString("F2", null);

        public string ToString(string format, IFormatProvider provider) =>
            $"({x.ToString(format, provider)}, {y.ToString(format, provider)}, {z.ToString(format, provider)})";
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

        public static int Range(int min, int max) => random.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                double angle = random.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(random.NextDouble());
                return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
            }
        }
    }

    public static class LayerMask
    {
        public static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "effect", "character" };

        public static string LayerToName(int layer) => layer < names.Length ? names[layer] : "";
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Shader : Object
    {
        private static readonly List<string> ids = new List<string>();
        public (string name, ShaderPropertyType type, string description)[] properties;

        public static int PropertyToID(string name)
        {
            // IDs here are list indices in order of first use (0, 1, 2 and so on), and IdToName
            // depends on that. Unity's IDs are unrelated integers with no public reverse lookup.
            if (!ids.Contains(name))
                ids.Add(name);
            return ids.IndexOf(name);
        }

        internal static string IdToName(int id) => ids[id];

        public int GetPropertyCount() => properties.Length;
        public string GetPropertyName(int index) => properties[index].name;
        public int GetPropertyNameId(int index) => PropertyToID(properties[index].name);
        public ShaderPropertyType GetPropertyType(int index) => properties[index].type;
        public string GetPropertyDescription(int index) => properties[index].description;
    }

    public class Material : Object
    {
        private Dictionary<int, object> values = new Dictionary<int, object>();
        public Shader shader;
        public int renderQueue = 2000;
        public string[] shaderKeywords = new string[0];

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        private T Get<T>(int id, T fallback = default) => values.TryGetValue(id, out object value) ? (T)value : fallback;

        public Color GetColor(int id) => Get<Color>(id);
        public Vector4 GetVector(int id) => Get<Vector4>(id);
        public float GetFloat(int id) => Get<float>(id);
        public int GetInteger(int id) => Get<int>(id);
        public Texture GetTexture(int id) => Get<Texture>(id);

        // As in Unity, a texture's scale and offset are the vector "<name>_ST".
        private Vector4 TextureST(int id) => Get(Shader.PropertyToID(Shader.IdToName(id) + "_ST"), new Vector4(1, 1, 0, 0));

        public Vector2 GetTextureScale(int id)
        {
            Vector4 st = TextureST(id);
            return new Vector2(st.x, st.y);
        }

        public Vector2 GetTextureOffset(int id)
        {
            Vector4 st = TextureST(id);
            return new Vector2(st.z, st.w);
        }

        public void SetColor(string name, Color value) => values[Shader.PropertyToID(name)] = value;
        public void SetVector(string name, Vector4 value) => values[Shader.PropertyToID(name)] = value;
        public void SetFloat(string name, float value) => values[Shader.PropertyToID(name)] = value;
        public void SetTexture(string name, Texture value) => values[Shader.PropertyToID(name)] = value;

        internal override Object Copy()
        {
            Material copy = (Material)base.Copy();
            copy.values = new Dictionary<int, object>(values);
            return copy;
        }
    }

    public class Mesh : Object
    {
        public int vertexCount, subMeshCount;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];

        // Like Unity, the first read gives this renderer its own copies of the shared materials.
        private bool ownMaterials;
        public Material[] materials
        {
            get
            {
                if (!ownMaterials)
                    sharedMaterials = sharedMaterials.Select(m => Instantiate(m)).ToArray();
                ownMaterials = true;
                return sharedMaterials;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform rootBone;
        public Transform[] bones;
    }

    public class MeshRenderer : Renderer
    {
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius, height;
        public int direction;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        public Mesh sharedMesh;
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic, useGravity = true;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class Avatar : Object
    {
    }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;
        public bool applyRootMotion;
    }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;

        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers)
        {
            this.screenRelativeTransitionHeight = screenRelativeTransitionHeight;
            this.renderers = renderers;
        }
    }

    public class LODGroup : Component
    {
        private LOD[] lods = new LOD[0];

        public LOD[] GetLODs() => lods;

        public void SetLODs(LOD[] lods) => this.lods = lods;
    }

    public class ParticleSystem : Component
    {
        public MainModule main;

        public struct MainModule
        {
            public bool playOnAwake, loop;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShaderPropertyType
    {
        Color,
        Vector,
        Float,
        Range,
        Texture,
        Int
    }

    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}
