// Stand-in for the Unity engine's object model (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, TextAsset, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
		public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public string componentMenu; public int componentOrder;
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; }
	}

	public class Object
	{
		static int nextId;
		internal int id = Interlocked.Increment(ref nextId);
		internal string _name = "";
		internal volatile bool destroyed;

		public string name
		{
			get { var c = this as Component; return c?.go is null ? _name : c.go._name; }
			set { var c = this as Component; if (c?.go is null) _name = value; else c.go._name = value; }
		}
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
		public override int GetHashCode() => id;

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool da = Dead(a), db = Dead(b); return da || db ? da && db : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (!Dead(obj)) Engine.destroys.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g is null) return;
			if (g.transform._parent is not null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			g.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Engine.Clone(original, null, false, default, default, false);
		public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, default, default, false);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Engine.Clone(original, parent, false, default, default, instantiateInWorldSpace);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, position, rotation, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, parent, true, position, rotation, false);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.id = Interlocked.Increment(ref nextId); o._name = _name + "(Clone)"; return o; }

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject)) return Host.AllGameObjects(false).ToArray();
			return Engine.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.go.activeInHierarchy).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool _active = true, keepOnLoad;
		internal Transform _transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
		{
			foreach (var t in components) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}
		internal GameObject(string name, bool rect)
		{
			_name = name;
			_transform = rect ? new RectTransform() : new Transform();
			_transform.go = this;
			comps.Add(_transform);
			Engine.objects.Add(this);
			Engine.components.Add(_transform);
		}

		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !destroyed && (_transform._parent is null || _transform._parent.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (_active == value || destroyed) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) Engine.Propagate(this, !was);
		}
		public bool CompareTag(string t) => tag == t;

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.TrimStart('/').Split('/', 2);
				foreach (var g in Host.AllGameObjects(false))
					if (g._transform._parent is null && g._name == parts[0])
					{
						var t = parts.Length == 1 ? g._transform : g._transform.Find(parts[1]);
						if (t is not null && t.go.activeInHierarchy) return t.go;
					}
				return null;
			}
			return Host.AllGameObjects(false).FirstOrDefault(g => g._name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.AllGameObjects(false).Where(g => g.tag == tag).ToArray();
		public static GameObject FindWithTag(string tag) => Host.AllGameObjects(false).FirstOrDefault(g => g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) return _transform as RectTransform ?? Engine.SwapToRect(this);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (r != null && GetComponent(r) is null) AddComponent(r);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.components.Add(c);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public Component GetComponent(string type) => comps.FirstOrDefault(c => c.GetType().Name == type || c.GetType().FullName == type);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => comps.Where(type.IsInstanceOfType).ToArray();
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			for (var t = _transform; t is not null; t = t._parent)
				if (includeInactive || t.go.activeInHierarchy) { var c = t.go.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in _transform.children.ToArray())
				foreach (var g in ch.go.Tree(includeInactive)) yield return g;
		}

		public void SendMessage(string methodName) => Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver, false);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver, false);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(this, methodName, false, null, options, false);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, true, value, options, false);
		public void BroadcastMessage(string methodName) => Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver, true);
		public void BroadcastMessage(string methodName, object value) => Engine.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver, true);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) => Engine.Send(this, methodName, true, value, options, true);
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, enableCalled;

		public GameObject gameObject => go;
		public Transform transform => go._transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName) => go.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object value) => go.BroadcastMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (destroyed || !awoken || !go.activeInHierarchy) return;
				if (value) Engine.Activate(this); else Engine.Deactivate(this, false);
			}
		}
		public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? Engine.FindMethod(GetType(), methodName, value == null ? 1 : 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCo(this, e, methodName);
		}
		public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && c.root == routine) c.done = true; }
		public void StopCoroutine(Coroutine routine) { if (routine != null && ReferenceEquals(routine.owner, this)) routine.done = true; }
		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		public bool IsInvoking() => Engine.invokes.Any(i => ReferenceEquals(i.owner, this));
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => ReferenceEquals(i.owner, this) && i.method == methodName);
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallMessage(so, "Awake");
			Engine.CallMessage(so, "OnEnable");
			return so;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes, string name) { data = bytes; _name = name; }
		public byte[] bytes => data;
		public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
		public override string ToString() => text;
	}
}
