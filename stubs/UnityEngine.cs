// Stand-in for the Unity engine (not served by any registry here): a plain in-memory model of the members
// that SweetsSkinPack, the EnigmaticThunder replacement and the game stand-in use. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models objects, components, textures and materials as plain in-memory C# objects: a
    /// GameObject keeps lists of its components and children for lookups to walk, a material keeps
    /// its properties in a dictionary, and resources and bundles are name-keyed tables.
    /// </summary>
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            // The memberwise copy is shallow: a copied GameObject shares its component and child
            // lists with the original, unlike Unity, which copies the whole hierarchy; only
            // Material gives its copy a new property table.
            T copy = (T)original.Clone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        protected virtual Object Clone()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private readonly List<GameObject> children = new List<GameObject>();

        public GameObject(string name)
        {
            this.name = name;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        // Unity runs a component's Awake as soon as it is added to an active object.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            MethodInfo awake = typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            awake?.Invoke(component, null);
            return component;
        }

        internal GameObject AddChild(string childName)
        {
            GameObject child = new GameObject(childName);
            children.Add(child);
            return child;
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>(true);
            return found.Length > 0 ? found[0] : null;
        }

        // Depth first: this object's components, then each child's in turn, as Unity orders them.
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            // includeInactive is ignored in this stub, which has no inactive objects; Unity leaves
            // out components on inactive objects when it is false.
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found) where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            foreach (GameObject child in children)
            {
                child.Collect(found);
            }
        }
    }

    public class Renderer : Component
    {
    }

    public class Mesh : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public int width { get; }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[y * width + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[y * width + x];
        }
    }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float x, y, width, height;
    }

    public struct Vector2
    {
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float x, y;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The rect and pivot are ignored here, unlike Unity, which cuts the sprite from that
            // area of the texture.
            return new Sprite { texture = texture };
        }
    }

    public class Material : Object
    {
        private Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(string name)
        {
            this.name = name;
        }

        public void SetColor(string propertyName, Color value)
        {
            properties[propertyName] = value;
        }

        public void SetFloat(string propertyName, float value)
        {
            properties[propertyName] = value;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            properties[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            properties.TryGetValue(propertyName, out object value);
            return value as Texture;
        }

        protected override Object Clone()
        {
            Material copy = (Material)base.Clone();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }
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

        public static Color white => new Color(1f, 1f, 1f);
        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f);
        public static Color magenta => new Color(1f, 0f, 1f);
    }

    // The game's built-in assets by path; Unity matches paths without regard to case.
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static T Load<T>(string path) where T : Object
        {
            assets.TryGetValue(path, out Object asset);
            return asset as T;
        }
    }

    // Reads the plug-in's placeholder bundle: one asset a line, "Material NAME PROPERTY..." or "Mesh NAME".
    // A material carries a blank texture for each listed property, named from the two (such as mat_MainTex).
    public class AssetBundle : Object
    {
        private readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromStream(Stream stream)
        {
            AssetBundle bundle = new AssetBundle();
            using (StreamReader reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length < 2)
                    {
                        continue;
                    }
                    if (words[0] == "Mesh")
                    {
                        bundle.assets[words[1]] = new Mesh { name = words[1] };
                    }
                    else if (words[0] == "Material")
                    {
                        Material material = new Material(words[1]);
                        for (int i = 2; i < words.Length; i++)
                        {
                            material.SetTexture(words[i], new Texture { name = words[1] + words[i] });
                        }
                        bundle.assets[words[1]] = material;
                    }
                }
            }
            return bundle;
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            assets.TryGetValue(name, out Object asset);
            return asset as T;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}
