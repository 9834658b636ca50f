// Stand-in for the Unity engine's objects and components, written from how src/ calls them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        bool active = true;
        internal bool prefab;
        internal List<Component> comps = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : !prefab);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.Write(name + (value ? " shown" : " hidden"));
            if (value) Engine.Wake(this);
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // A second component of a type already present gives null and is not added. Unity adds
            // another copy of most component types.
            if (comps.Any(c => c.GetType() == typeof(T))) return null;
            var component = new T { gameObject = this };
            comps.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A message no component takes is dropped silently here. Unity's SendMessage logs an error
        /// when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var m in comps.OfType<MonoBehaviour>().ToList()) m.Call(methodName, value);
        }

        internal GameObject Copy(Transform parent, Vector3 shift)
        {
            var copy = new GameObject(name) { tag = tag, active = active };
            copy.comps = comps.Select(c => c.Copy(copy)).ToList();
            copy.transform = (Transform)copy.comps[0];
            copy.transform.position += shift;
            copy.transform.SetParent(parent);
            foreach (var child in transform.children) child.gameObject.Copy(copy.transform, shift);
            return copy;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy(GameObject to)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = to;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public static void print(object message) => Engine.Write(message.ToString());

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            Engine.routines.Add(coroutine);
            coroutine.Next();
            return coroutine;
        }

        public static GameObject Instantiate(GameObject original, Transform parent) =>
            Instantiate(original, parent.position + original.transform.localPosition, Quaternion.identity, parent);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var copy = original.Copy(parent, position - original.transform.position);
            copy.name += "(Clone)";
            Engine.Wake(copy);
            return copy;
        }

        // Calls a method of that name, private ones too, with the value when it takes one.
        internal void Call(string method, params object[] args)
        {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }

        internal override Component Copy(GameObject to)
        {
            var copy = (MonoBehaviour)base.Copy(to);
            copy.awake = copy.started = false;
            return copy;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        /// <summary>
        /// Position is a plain field: moving or rotating a parent moves none of its children,
        /// unlike Unity, where children follow their parent.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Vector3 angles;
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        public Vector3 localPosition => parent == null ? position : position - parent.position;

        public Vector3 localEulerAngles
        {
            get => angles;
            set => angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        public void Rotate(Vector3 eulers) => localEulerAngles = angles + eulers;
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        /// <summary>
        /// The space argument is ignored, so World and Self turn alike. In Unity, World turns about
        /// the world's axes.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => Rotate(eulers);

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        internal override Component Copy(GameObject to)
        {
            var copy = (Transform)base.Copy(to);
            copy.parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += mode == ForceMode.Force ? force * Engine.frame : force;
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Behaviour
    {
        public Material material = new Material();

        internal override Component Copy(GameObject to)
        {
            var copy = (Renderer)base.Copy(to);
            copy.material = new Material { color = material.color };
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
        float until = -1;
        public bool isPlaying => Time.time < until;

        public void Play()
        {
            until = Time.time + 0.1f;
            Engine.Write(gameObject.name + " plays");
        }
    }

    public struct ContactPoint { }

    public class Collision
    {
        public Transform transform;
        public ContactPoint[] contacts = new ContactPoint[1];
        public Collision(Collider collider) => transform = collider.transform;
    }

    public class Sprite { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ToList().ForEach(c => c());
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();

        internal override Component Copy(GameObject to)
        {
            var copy = (Button)base.Copy(to);
            copy.onClick = new UnityEvent();
            return copy;
        }
    }

    public class Text : Behaviour
    {
        string value;

        public string text
        {
            get => value;
            set
            {
                this.value = value;
                Engine.Write(gameObject.name + ": " + value);
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class GridLayoutGroup : Behaviour { }
}
