// Stand-in for the core of the Unity engine (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): objects, their hierarchy, Instantiate, Destroy and finding. It is not
// Unity; it does what the scripts under src/ rely on, as README.md describes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Everything here acts at once on Engine's in-memory lists, unlike Unity: Destroy and
    /// SetActive take effect immediately, this code never calls OnDisable or OnDestroy, and
    /// positions are plain offsets with no rotation or scale.
    /// </summary>
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as Unity's objects do.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => base.Equals(o);

        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original) => Instantiate(original, null, false);

        /// <summary>
        /// Clones the object with its children and components. Public fields are copied; references
        /// into the original's hierarchy, also inside lists, arrays and button listeners, point at
        /// the clone's counterparts. Then the clone's active components go live.
        /// </summary>
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject;
            if (source == null)
            {
                // Only a GameObject can be cloned here; passing a component throws this error,
                // whereas Unity clones the component's GameObject and returns the copied
                // component.
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var map = new Dictionary<object, object>();
            Engine.cloning = true;
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            clone.name = source.name + "(Clone)";
            // worldPositionStays is ignored: the clone keeps its local position under the parent,
            // whereas Unity with true keeps the world position.
            if (parent != null)
            {
                clone.SetParent(parent);
            }
            Engine.cloning = false;
            Engine.Activate(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localScale = source.transform.localScale;
            clone.transform.forward = source.transform.forward;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).SetParent(clone.transform);
            }
            return clone;
        }

        // Game scripts get their public fields copied; the stand-in's own components all fields.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || t.Assembly == typeof(Object).Assembly)
                    {
                        // Unlike Unity, private [SerializeField] fields of game scripts stay at
                        // their defaults, and other references such as class instances or
                        // dictionaries are shared with the original rather than copied.
                        f.SetValue(to, Map(f.GetValue(from), map));
                    }
                }
            }
        }

        internal static object Map(object value, Dictionary<object, object> map)
        {
            if (value is Object o && map.TryGetValue(o, out object counterpart))
            {
                return counterpart;
            }
            if (value is Events.UnityEvent e)
            {
                return e.Clone(v => Map(v, map));
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Map(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Map(item, map));
                }
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                // Immediate here, whereas Unity delays destruction until after the current Update
                // loop and calls OnDisable and OnDestroy.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (obj != null)
            {
                obj.destroyed = true;
            }
        }

        public static void DestroyObject(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }

        /// <summary>
        /// Live components of the type on active objects, in the order they went live.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.live.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool kept;
        internal readonly bool isAsset;

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.buildingAsset;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (!isAsset)
            {
                Engine.roots.Add(this);
            }
            if (Engine.building)
            {
                Engine.created.Add(this);
            }
        }

        public Transform transform { get; }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parentTransform == null ? !isAsset : transform.parentTransform.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (activeInHierarchy && !Engine.building)
            {
                Engine.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            // Turning an object off calls no OnDisable here, unlike Unity.
            activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        internal void SetParent(Transform parent)
        {
            bool was = activeInHierarchy;
            Transform old = transform.parentTransform;
            if (old != null)
            {
                old.children.Remove(transform);
            }
            else
            {
                Engine.roots.Remove(this);
            }
            transform.parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(transform);
            }
            else if (!isAsset)
            {
                Engine.roots.Add(this);
            }
            Engine.ActiveChanged(this, was);
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyTree();
            }
            transform.parentTransform?.children.Remove(transform);
            Engine.roots.Remove(this);
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
        }

        /// <summary>
        /// An active object by name, or by a "parent/child" path ending at it.
        /// </summary>
        public static GameObject Find(string name)
        {
            // Slashes are trimmed, so "/A/B" matches B under A at any depth, whereas in Unity a
            // leading slash requires A to be a root.
            string[] parts = name.Trim('/').Split('/');
            return Engine.Objects().FirstOrDefault(go => go.activeInHierarchy && EndsWith(go.transform, parts));
        }

        static bool EndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parentTransform)
            {
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag yields an empty array here; Unity throws for it.
            return Engine.Objects().Where(go => go.activeInHierarchy && go.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, null, routine);

        public void StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>
        /// Starts the method of that name that returns IEnumerator, passing the argument, if any,
        /// converted to its parameter's type.
        /// </summary>
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.ReturnType == typeof(IEnumerator));
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { Convert.ChangeType(value, parameters[0].ParameterType) };
            Engine.StartRoutine(this, methodName, (IEnumerator)method.Invoke(this, args));
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Engine.Routine r in Engine.routines.Where(r => r.owner == this && r.name == methodName))
            {
                r.done = true;
            }
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Routine { owner = this, name = methodName, resumeAt = Engine.time + time, frame = Engine.frame });
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 forward { get; internal set; } = new Vector3(0, 0, 1);

        /// <summary>
        /// Setting the parent keeps the local position only.
        /// </summary>
        public Transform parent { get => parentTransform; set => gameObject.SetParent(value); }

        public Vector3 position
        {
            // Parent rotation and scale are ignored, unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void LookAt(Transform target)
        {
            Vector3 direction = target.position - position;
            if (direction.magnitude > 0)
            {
                forward = direction.normalized;
            }
        }

        /// <summary>
        /// A child, active or not, by name or by a "child/grandchild" path; null when none.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
