// Stand-in for Unity's GameObject, Transform and RectTransform: a tree of objects with components,
// active or not, found by name while active.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isPrefab;
        internal bool _keepOnLoad;
        private Transform _transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            if (inScene) Host.AddRoot(this);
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
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                // Every object reads as inactive while Host.Loading is set, so during a scene
                // builder Find returns null and new scripts get no Awake; Unity goes by the active
                // flags alone.
                if (_destroyed || !_activeSelf || Host.Loading) return false;
                Transform parent = _transform._parent;
                return parent == null ? !_isPrefab : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Host.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return UseRectTransform();
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.m_Type) == null) AddComponent(required.m_Type);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            // As Unity's serialization does, public arrays, lists and strings start empty, not null.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null || f.IsInitOnly) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
            _components.Add(c);
            Host.Sync(c);
            return c;
        }

        // As in Unity, a RectTransform takes the place of the plain Transform.
        internal RectTransform UseRectTransform()
        {
            if (_transform is RectTransform rect) return rect;
            rect = new RectTransform { _gameObject = this, _parent = _transform._parent };
            rect._children.AddRange(_transform._children);
            foreach (Transform child in rect._children) child._parent = rect;
            if (rect._parent != null) rect._parent._children[rect._parent._children.IndexOf(_transform)] = rect;
            _components[_components.IndexOf(_transform)] = rect;
            _transform = rect;
            return rect;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c) && !c._destroyed) return c;
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T found && !c._destroyed) return found;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go._components)
            {
                if (c is T t && !c._destroyed) found.Add(t);
            }
            foreach (Transform child in go._transform._children.ToArray())
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t._parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null && t.gameObject.activeInHierarchy) return found;
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            // A missing receiver is ignored here, while Unity's SendMessage with its default
            // options logs an error when no script has the method.
            foreach (Component c in _components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.IsDead) Host.Call(mb, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.AllObjects())
            {
                // Only an exact name matches here, depth first from the roots; Unity also reads a
                // name containing '/' as a path.
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();
        /// <summary>
        /// position and localPosition, like rotation and localRotation, are independent fields
        /// here, never kept in step as Unity's properties are.
        /// </summary>
        public Vector3 position;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return _parent == null ? this : _parent.root; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        /// <summary>
        /// worldPositionStays is ignored and no position, rotation or scale field changes on
        /// reparenting, whereas Unity recomputes the local or world values to match it.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (_parent == parent) return;
            if (_parent != null) _parent._children.Remove(this);
            else Host.RemoveRoot(gameObject);
            _parent = parent;
            if (parent != null) parent._children.Add(this);
            else Host.AddRoot(gameObject);
            Host.SyncTree(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 anchorMin;
        public Vector2 anchorMax;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta;
    }
}
