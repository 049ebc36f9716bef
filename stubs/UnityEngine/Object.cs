// Stand-in for the Unity engine: Object, GameObject, Component, Transform and the script base classes.
// Only what the game's scripts call. Nothing is drawn; the player loop is in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        // Unity's null: a destroyed object equals null
        static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return o is Object && this == (Object)o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        public static Object Instantiate(Object original)
        {
            if (original is Component)
            {
                var c = (Component)original;
                var map = new Dictionary<object, object>();
                GameObject.CloneAndStart(c.gameObject, map);
                return (Object)map[c];
            }
            // Anything other than a GameObject or a component fails this cast, whereas Unity can
            // copy any Object, such as a material.
            return GameObject.CloneAndStart((GameObject)original, new Dictionary<object, object>());
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // The delay t is ignored in this stub; Unity waits t seconds before destroying the
            // object.
            Player.MarkDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            go.dontDestroyOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeField = true;
        internal bool live; // シーン上にある（Resourcesの原本ではない）
        internal bool dontDestroyOnLoad;
        readonly Transform _transform;

        public GameObject(string name = "New Game Object") : this(name, true)
        {
        }

        internal GameObject(string name, bool live)
        {
            this.name = name;
            _transform = new Transform();
            _transform.go = this;
            components.Add(_transform);
            this.live = live;
            if (live) Player.roots.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeField; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeField) return false;
                var p = _transform.parentField;
                return p == null || p.go.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Unityと同じく、破棄したオブジェクトには触れない
            if (destroyed) throw new InvalidOperationException("The GameObject '" + name + "' has been destroyed but you are still trying to access it.");
            activeField = value;
            // Only Awake is sent on activation; Unity also sends OnEnable, and OnDisable when an
            // object is deactivated.
            if (value) AwakeTree();
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
            {
                if (c is T && !c.destroyed) return (T)(object)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            }
            return null;
        }

        // 自分自身を先に（アクティブかどうかに関わらず）、次に子孫
        public T GetComponentInChildren<T>()
        {
            // Unity by default skips components on inactive GameObjects; this search does not.
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in _transform.children)
            {
                var found = child.go.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = AddComponentNoAwake(type);
            if (live && activeInHierarchy) c.CallAwake();
            return c;
        }

        internal Component AddComponentNoAwake(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        // アクティブになったオブジェクトのAwakeを呼ぶ
        internal void AwakeTree()
        {
            if (!live || !activeInHierarchy) return;
            foreach (var c in components.ToArray()) c.CallAwake();
            foreach (var child in _transform.children.ToArray()) child.go.AwakeTree();
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in _transform.children.ToArray())
            {
                foreach (var g in child.go.Tree()) yield return g;
            }
        }

        // Instantiate: 子孫とコンポーネントを丸ごと複製する
        internal static GameObject CloneAndStart(GameObject original, Dictionary<object, object> map)
        {
            var copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            foreach (var g in copy.Tree()) g.live = true;
            Player.roots.Add(copy);
            copy.AwakeTree();
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name, false);
            copy.activeField = original.activeField;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                map[c] = copy.AddComponentNoAwake(c.GetType());
            }
            foreach (var child in original.transform.children)
            {
                Clone(child.go, map).transform.SetParentField(copy.transform);
            }
            return copy;
        }

        // Unityがシリアライズするフィールド（publicかSerializeField）だけを写す
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t != typeof(Behaviour)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.ContainsKey(value)) return map[value];
            if (value is Array)
            {
                var a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Component : Object
    {
        internal GameObject go;
        bool awoken;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        internal void CallAwake()
        {
            if (awoken || destroyed) return;
            awoken = true;
            Player.SendMessage(this, "Awake");
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentField; }
            set
            {
                // Local position and scale stay unchanged here, whereas Unity's parent setter
                // adjusts them so that the world position, rotation and scale stay the same.
                SetParentField(value);
                if (go.live && value == null) Player.roots.Add(go);
                go.AwakeTree();
            }
        }

        internal void SetParentField(Transform p)
        {
            if (parentField != null) parentField.children.Remove(this);
            else Player.roots.Remove(go);
            parentField = p;
            if (p != null) p.children.Add(this);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // There is no activity check here; Unity refuses to start a coroutine on an inactive
            // GameObject and logs an error.
            var c = new Coroutine(this, routine);
            Player.coroutines.Add(c);
            c.Step();
            return c;
        }
    }
}
