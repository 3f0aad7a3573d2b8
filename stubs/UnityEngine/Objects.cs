// Stand-in for the Unity engine, not the engine: only the objects, components and members that src/
// calls, so the scripts build and run on the text player in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", x, y, z);
    }

    public struct Quaternion { }

    public class Object
    {
        public string name;

        /// <summary>
        /// The copy here gets only a new Transform with the given position and rotation, plus the
        /// original's active state, unlike Unity, which clones every component and child of the
        /// original.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Removal here is immediate, unlike Unity, which destroys the object only after the
        /// current frame's updates.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        /// <summary>A new object joins the loaded scene; inScene false makes a prefab, kept out of it.</summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene) Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(System.Type type)
        {
            var part = (Component)System.Activator.CreateInstance(type);
            part.gameObject = this;
            components.Add(part);
            return part;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>What the text screen shows of this part beside its object's name.</summary>
        internal virtual string Shown => "";
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        internal override string Shown => position.Equals(default(Vector3)) ? "" : "@" + position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Engine.heard.Add(clip.name);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        internal override string Shown => "=\"" + text + "\"";
    }

    public class Slider : Component
    {
        public float value;
        internal override string Shown => "=" + value.ToString("0.000", CultureInfo.InvariantCulture);
    }
}

namespace UnityEngine.Audio { }
