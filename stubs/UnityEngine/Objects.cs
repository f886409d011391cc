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
	/// <summary>
	/// This stub's RequireComponent takes a single type, while Unity's also has constructors taking
	/// two and three types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	/// <summary>
	/// AddComponentMenu here has only the menu-name constructor, while Unity's also accepts an
	/// order argument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		internal string componentMenu;
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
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
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			if (g is null) return;
			if (g.transform._parent is not null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			g.keepOnLoad = true;
		}

		public static Object Instantiate(Object original) => Engine.Clone(original, null, false, default, default, false);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, position, rotation, false);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		internal Object CloneShallow() { var o = (Object)MemberwiseClone(); o.id = Interlocked.Increment(ref nextId); o._name = _name + "(Clone)"; return o; }

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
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
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !destroyed && (_transform._parent is null || _transform._parent.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (_active == value || destroyed) return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy) Engine.Propagate(this, !was);
		}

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
		/// <summary>
		/// An undefined tag gives an empty array here, whereas Unity throws a UnityException for a
		/// tag that is not defined in the tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.AllGameObjects(false).Where(g => g.tag == tag).ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform)) return _transform as RectTransform ?? Engine.SwapToRect(this);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) is null) AddComponent(rc.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			Engine.components.Add(c);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => comps.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.comps).OfType<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in _transform.children.ToArray())
				foreach (var g in ch.go.Tree(includeInactive)) yield return g;
		}

		public void SendMessage(string methodName) => Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver, false);
		public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver, false);
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, enableCalled;

		public GameObject gameObject => go;
		public Transform transform => go._transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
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
		/// <summary>
		/// Only the by-name StopCoroutine exists in this stub, while Unity can also stop a routine
		/// by its IEnumerator or its Coroutine handle.
		/// </summary>
		public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this) && c.method == methodName) c.done = true; }
		public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }

		/// <summary>
		/// Scheduled invokes cannot be cancelled or queried here, because this stub has no
		/// CancelInvoke or IsInvoking, which Unity provides.
		/// </summary>
		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		internal static ScriptableObject CreateInstance(Type type)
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
		internal TextAsset(byte[] bytes, string name) { data = bytes; _name = name; }
		public byte[] bytes => data;
		public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
		public override string ToString() => text;
	}
}
