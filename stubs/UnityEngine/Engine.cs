// A stand-in for the Unity engine, written for this project: objects, components, the transform
// hierarchy, the frame loop with coroutines, scene loads and 2D triggers. It is not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object _object) => !(_object is null) && !_object.destroyed;

        /// <summary>
        /// A destroyed object equals null, as in the engine.
        /// </summary>
        public static bool operator ==(Object _a, Object _b)
        {
            bool aLive = _a, bLive = _b;
            return aLive && bLive ? ReferenceEquals(_a, _b) : aLive == bLive;
        }

        public static bool operator !=(Object _a, Object _b) => !(_a == _b);
        /// <summary>
        /// Equals compares references only, so a destroyed object does not Equals null in this
        /// stub, unlike Unity, where Equals gives the same answer as ==.
        /// </summary>
        public override bool Equals(object _other) => ReferenceEquals(this, _other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Clones the whole hierarchy with its components; references inside it point at the clones.
        /// </summary>
        public static GameObject Instantiate(GameObject _original, Transform _parent)
        {
            var map = new Dictionary<Object, Object>();
            var clone = Copy(_original, map);
            clone.name = _original.name + "(Clone)";
            clone.transform.SetParent(_parent, false);
            foreach (var copy in map.Values)
            {
                for (var type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && map.TryGetValue(value, out var mapped))
                            field.SetValue(copy, mapped);
                    }
                }
            }
            return clone;
        }

        static GameObject Copy(GameObject _original, Dictionary<Object, Object> _map)
        {
            var clone = new GameObject(_original.name) { tag = _original.tag, layer = _original.layer, active = _original.active };
            clone.transform.localPosition = _original.transform.localPosition;
            clone.transform.localScale = _original.transform.localScale;
            _map[_original] = clone;
            _map[_original.transform] = clone.transform;
            foreach (var component in _original.components)
            {
                if (component is Transform)
                    continue;
                // Components are copied field by field, so list and array fields stay shared with
                // the original, and the clones' Awake waits for the next frame. Unity gives a
                // clone its own serialized collections and calls Awake during Instantiate.
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
                _map[component] = copy;
            }
            foreach (Transform child in _original.transform)
                Copy(child.gameObject, _map).transform.SetParent(clone.transform, false);
            return clone;
        }

        /// <summary>
        /// The object goes at the end of the frame.
        /// </summary>
        public static void Destroy(Object _object)
        {
            // Only a GameObject is marked, and any other object, such as a component, is ignored
            // here, whereas Unity's Destroy removes a component from its object.
            if (_object is GameObject gameObject)
                Engine.doomed.Add(gameObject);
        }

        public static void DontDestroyOnLoad(Object _object)
        {
            ((GameObject)_object).kept = true;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string _name)
        {
            name = _name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool _value)
        {
            // Only the flag changes: no OnEnable or OnDisable is sent, unlike Unity.
            active = _value;
        }

        public bool CompareTag(string _tag) => tag == _tag;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake comes at the next frame's Wake here, while Unity calls it inside AddComponent
            // on an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(_c => _c is T);

        /// <summary>
        /// A tag that no active object has gives null, even when Unity would not know the tag;
        /// Unity throws for a tag it has not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string _tag) => Engine.objects.Find(_o => _o.tag == _tag && _o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// The world position follows the parent's.
        /// </summary>
        public Vector3 position
        {
            // Only parent positions are added, with rotation and scale ignored. So a child of a
            // sprite with negative x scale is not mirrored here, unlike in Unity.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform _parent, bool _worldPositionStays = true)
        {
            var world = position;
            parentTransform?.children.Remove(this);
            parentTransform = _parent;
            _parent?.children.Add(this);
            if (_worldPositionStays)
                position = world;
        }

        public Transform root => parentTransform is null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int _index) => children[_index];
        public int GetSiblingIndex() => parentTransform.children.IndexOf(this);
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the routine up to its first yield at once, then once a frame after Update.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            var coroutine = new Coroutine { owner = this, routine = _routine };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine _coroutine)
        {
            _coroutine.stopped = true;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        float resumeAt;
        int lastFrame = -1;

        /// <summary>
        /// A coroutine ends with its owner's destruction or deactivation, as in the engine.
        /// </summary>
        internal void Step()
        {
            if (stopped || !owner || !owner.gameObject.activeInHierarchy)
            {
                Engine.coroutines.Remove(this);
                return;
            }
            if (lastFrame == Time.frameCount || Time.time < resumeAt - 0.0001f)
                return;
            lastFrame = Time.frameCount;
            bool more = false;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (!more || stopped)
                Engine.coroutines.Remove(this);
            else
                resumeAt = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float _seconds)
        {
            seconds = _seconds;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Time is the frame count times 0.02 s, with a fixed deltaTime, whatever the real time; 50
        /// frames make 1 s. Unity measures both from real frames.
        /// </summary>
        public static float time => frameCount * Engine.step;
        public static float deltaTime => Engine.step;
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string _header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float _height) { }
    }

    public class SerializeField : Attribute { }

    /// <summary>
    /// The stand-in's own driver, which the host calls to load scenes and run frames.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The objects of the running scene, assets left out.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// How many scenes have loaded.
        /// </summary>
        public static int loads { get; private set; }

        /// <summary>
        /// Ends every object, kept ones too, and starts the clock again.
        /// </summary>
        public static void Reset()
        {
            foreach (var gameObject in objects.ToArray())
                Kill(gameObject);
            doomed.Clear();
            coroutines.Clear();
            touching.Clear();
            SceneManager.pending = -1;
            Time.frameCount = 0;
        }

        /// <summary>
        /// Takes a built object out of the scene, as an asset that Instantiate clones.
        /// </summary>
        public static void Prefab(GameObject _gameObject)
        {
            objects.Remove(_gameObject);
            foreach (Transform child in _gameObject.transform)
                Prefab(child.gameObject);
        }

        public static void Load(int _scene)
        {
            SceneManager.LoadScene(_scene);
            EndFrame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Wake();
            foreach (var script in Live<MonoBehaviour>())
            {
                if (script.enabled && !script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame here, before triggers and Update; Unity runs
            // it zero or more times per frame on its own fixed step.
            foreach (var script in Live<MonoBehaviour>())
                if (script.enabled) Send(script, "FixedUpdate");
            Triggers();
            foreach (var script in Live<MonoBehaviour>())
                if (script.enabled) Send(script, "Update");
            foreach (var coroutine in coroutines.ToArray())
                coroutine.Step();
            foreach (var animator in Live<Animator>())
                animator.Tick();
            EndFrame();
        }

        internal static List<T> Live<T>() where T : Component
        {
            var found = new List<T>();
            foreach (var gameObject in objects.ToArray())
            {
                if (gameObject.activeInHierarchy)
                    foreach (var component in gameObject.components)
                        if (component is T t) found.Add(t);
            }
            return found;
        }

        /// <summary>
        /// Calls a script's message method by name, as the engine does; an exception is logged.
        /// </summary>
        internal static void Send(Component _target, string _method, object _argument = null)
        {
            var key = (_target.GetType(), _method);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !_target || !_target.gameObject.activeInHierarchy)
                return;
            try
            {
                method.Invoke(_target, method.GetParameters().Length == 0 ? null : new[] { _argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// Sends a message to every script on the object.
        /// </summary>
        internal static void SendAll(GameObject _target, string _method, object _argument)
        {
            foreach (var component in _target.components.ToArray())
                if (component is MonoBehaviour) Send(component, _method, _argument);
        }

        static void Wake()
        {
            foreach (var script in Live<MonoBehaviour>())
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    Send(script, "Awake");
                }
            }
        }

        /// <summary>
        /// Sends enter and exit to both objects when active colliders, one of them a trigger,
        /// start or stop overlapping.
        /// </summary>
        static void Triggers()
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var colliders = Live<Collider2D>().FindAll(_c => _c.enabled);
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // One trigger in the pair is enough here; Unity also needs a Rigidbody2D on
                    // one of the two objects before it sends trigger messages.
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && colliders[i].Touches(colliders[j].transform.position, colliders[j].radius))
                        now.Add((colliders[i], colliders[j]));
                }
            }
            var before = touching;
            touching = now;
            foreach (var (a, b) in now)
            {
                if (!before.Contains((a, b)))
                {
                    SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
            foreach (var (a, b) in before)
            {
                if (!now.Contains((a, b)))
                {
                    SendAll(a.gameObject, "OnTriggerExit2D", b);
                    SendAll(b.gameObject, "OnTriggerExit2D", a);
                }
            }
        }

        /// <summary>
        /// Destroys what was marked in the frame, then loads a scene that was asked for: every
        /// object not kept goes, the host builds the new scene and its objects awake.
        /// </summary>
        static void EndFrame()
        {
            foreach (var gameObject in doomed.ToArray())
                Kill(gameObject);
            doomed.Clear();
            if (SceneManager.pending < 0)
                return;
            foreach (var gameObject in objects.ToArray())
                if (!gameObject.transform.root.gameObject.kept) Kill(gameObject);
            SceneManager.current = SceneManager.pending;
            SceneManager.pending = -1;
            SceneManager.build(SceneManager.current);
            loads++;
            Wake();
            EndFrame();
        }

        static void Kill(GameObject _gameObject)
        {
            _gameObject.destroyed = true;
            foreach (var component in _gameObject.components)
                component.destroyed = true;
            objects.Remove(_gameObject);
            foreach (var child in _gameObject.transform.children.ToArray())
                Kill(child.gameObject);
            _gameObject.transform.parent?.children.Remove(_gameObject.transform);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// Set by the host: builds the scene with the given index.
        /// </summary>
        public static Action<int> build;
        internal static int pending = -1, current;

        public static Scene GetActiveScene() => new Scene { buildIndex = current };

        /// <summary>
        /// The load happens at the end of the frame.
        /// </summary>
        public static void LoadScene(int _index)
        {
            pending = _index;
        }
    }
}
