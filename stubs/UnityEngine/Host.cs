// HOST SIDE, NOT UNITY API. Stand-in for the Unity engine's player loop: the host registers scenes and prefabs, runs frames and feeds input;
// Engine (internal) keeps every object, runs the lifecycle messages, coroutines, invokes, destroys, scene loads and Instantiate cloning.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		public static List<string> ResourceFolders = new List<string> { Path.Combine(AppContext.BaseDirectory, "Resources") };
		public static float FrameTime = 1f / 30f;
		public static event Action BeforeFrame;

		public static void RegisterScene(string name, Action build)
		{
			int i = Engine.scenes.FindIndex(s => s.name == name);
			if (i >= 0) Engine.scenes[i] = (name, build); else Engine.scenes.Add((name, build));
		}
		public static void RegisterPrefab(string resourcePath, GameObject prefab) => Resources.prefabs[resourcePath] = prefab;
		public static GameObject NewPrefab(string name)
		{
			var g = new GameObject(name);
			g._transform.SetParent(Engine.AssetRoot._transform, false);
			return g;
		}
		public static void LoadScene(string name) { int i = Engine.SceneIndex(name); if (i >= 0) Engine.LoadSceneNow(i, name); }
		public static void Frame() => Engine.Frame(BeforeFrame);
		public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void RunSeconds(float s)
		{
			for (int i = 0, n = (int)Math.Ceiling(s / FrameTime - 1e-4); i < n; i++) { Frame(); Thread.Sleep(1); }
		}
		public static bool RunUntil(Func<bool> cond, float maxGameSeconds = 30)
		{
			float start = Engine.unscaledTime;
			while (!cond() && Engine.unscaledTime - start < maxGameSeconds) { Frame(); Thread.Sleep(3); }
			return cond();
		}
		public static void Broadcast(string method, params object[] args)
		{
			foreach (var c in Engine.components.ToArray())
				if (!c.destroyed && c.go.activeInHierarchy) Engine.CallMessage(c, method, args ?? new object[] { null });
		}
		public static void PressKey(KeyCode key) => Input.queued.Add(key);
		public static void SetAxis(string name, float value) => Input.axes[name] = value;
		public static void PointerDown(Component c)
		{
			foreach (var h in c.go.GetComponents<IPointerDownHandler>()) Engine.Safe(() => h.OnPointerDown(new PointerEventData(EventSystem.current)));
		}
		public static void PointerUp(Component c)
		{
			foreach (var h in c.go.GetComponents<IPointerUpHandler>()) Engine.Safe(() => h.OnPointerUp(new PointerEventData(EventSystem.current)));
		}
		public static void Reset()
		{
			foreach (var g in Engine.objects.ToArray()) if (g._transform._parent is null) Engine.DestroyNow(g);
			Engine.objects.Clear(); Engine.components.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear(); Engine.destroys.Clear();
			Engine.asyncOps.Clear(); Engine.pendingScenes.Clear(); Engine.scenes.Clear(); Engine.active = default;
			Engine.time = Engine.dt = Engine.unscaledTime = Engine.fixedTime = 0; Engine.frameCount = 0; Engine.timeScale = 1; Engine.fixedDelta = 0.02f;
			Resources.prefabs.Clear(); Resources.cache.Clear();
			Input.queued.Clear(); Input.down.Clear(); Input.axes.Clear();
			PlayerPrefs.loadedFrom = null;
		}
		public static IEnumerable<GameObject> AllGameObjects(bool includeInactive) =>
			Engine.objects.Where(g => !g.destroyed && (includeInactive ? !ReferenceEquals(g._transform.root.go, Engine.assetRoot) : g.activeInHierarchy)).ToArray();
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		internal static readonly Queue<(int index, string path)> pendingScenes = new Queue<(int, string)>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static Scene active;
		internal static GameObject assetRoot;
		internal static float time, dt, unscaledTime, fixedTime, timeScale = 1, fixedDelta = 0.02f;
		internal static int frameCount;
		internal static bool inFixed, inFrame;

		internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }

		internal static GameObject AssetRoot
		{
			get
			{
				// Prefabs here are ordinary GameObjects kept under this inactive root, unlike
				// Unity's prefab assets, which are not scene objects; Roots and AllGameObjects
				// skip this root.
				if (assetRoot is null || assetRoot.destroyed) { assetRoot = new GameObject("__Assets"); assetRoot._active = false; }
				return assetRoot;
			}
		}
		internal static List<GameObject> Roots() => objects.Where(g => !g.destroyed && g._transform._parent is null && !ReferenceEquals(g, assetRoot)).ToList();
		static bool Enabled(Component c) => c is not Behaviour b || b._enabled;
		internal static void Safe(Action a) { try { a(); } catch (Exception e) { Debug.LogException(e); } }

		// ---- player loop ----
		internal static void Frame(Action beforeFrame)
		{
			inFrame = true;
			try
			{
				frameCount++;
				// Every frame advances the clocks by the fixed Host.FrameTime (scaled by timeScale
				// for game time), however long the frame takes in real time, unlike Unity, whose
				// deltaTime follows the wall clock.
				unscaledTime += Host.FrameTime;
				dt = Host.FrameTime * timeScale;
				time += dt;
				Input.NextFrame();
				if (beforeFrame != null) Safe(beforeFrame);
				foreach (var op in asyncOps.ToArray()) { bool fin = true; Safe(() => fin = op.step()); if (fin) { asyncOps.Remove(op); op.Complete(); } }
				while (pendingScenes.Count > 0) { var p = pendingScenes.Dequeue(); LoadSceneNow(p.index, p.path); }
				RunStarts();
				while (fixedDelta > 0 && fixedTime + fixedDelta <= time + 1e-5f)
				{
					fixedTime += fixedDelta;
					inFixed = true;
					try { Each("FixedUpdate"); } finally { inFixed = false; }
					RunCoroutines(1);
				}
				Each("Update");
				RunCoroutines(0);
				RunInvokes();
				foreach (var d in destroys.ToArray()) if (d.at <= time) { destroys.Remove(d); DestroyNow(d.obj); }
				Each("LateUpdate");
				RunCoroutines(2);
				coroutines.RemoveAll(c => c.done);
				objects.RemoveAll(g => g.destroyed);
				components.RemoveAll(c => c.destroyed);
			}
			finally { inFrame = false; }
		}
		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (var c in components.ToArray())
					if (!c.destroyed && c.awoken && !c.started && Enabled(c) && c.go.activeInHierarchy) { c.started = true; again = true; CallMessage(c, "Start"); }
			}
		}
		static void Each(string message)
		{
			foreach (var c in components.ToArray())
				if (!c.destroyed && c.started && Enabled(c) && c.go.activeInHierarchy) CallMessage(c, message);
		}
		static void RunInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (time < i.at) continue;
				if (i.rate < 0) invokes.Remove(i); else i.at += i.rate > 0 ? i.rate : Math.Max(dt, 1e-6f);
				if (!CallMessage(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- lifecycle ----
		internal static void Activate(Component c)
		{
			if (!c.awoken) { c.awoken = true; CallMessage(c, "Awake"); }
			if (!c.destroyed && !c.enableCalled && Enabled(c) && c.go.activeInHierarchy) { c.enableCalled = true; CallMessage(c, "OnEnable"); }
		}
		internal static void Deactivate(Component c, bool stopCoroutines)
		{
			if (c.enableCalled) { c.enableCalled = false; CallMessage(c, "OnDisable"); }
			if (stopCoroutines) foreach (var co in coroutines) if (ReferenceEquals(co.owner, c)) co.done = true;
		}
		internal static void Propagate(GameObject g, bool nowActive)
		{
			foreach (var c in g.comps.ToArray())
			{
				if (g.activeInHierarchy != nowActive) return;
				if (c.destroyed) continue;
				if (nowActive) Activate(c); else Deactivate(c, true);
			}
			foreach (var ch in g._transform.children.ToArray()) if (ch.go._active) Propagate(ch.go, nowActive);
		}
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				var tree = g.Tree(true).ToList();
				foreach (var x in tree) foreach (var c in x.comps.ToArray()) Deactivate(c, true);
				foreach (var x in tree) foreach (var c in x.comps.ToArray()) { if (c.awoken && !c.destroyed) CallMessage(c, "OnDestroy"); c.destroyed = true; }
				foreach (var x in tree) x.destroyed = true;
				g._transform._parent?.children.Remove(g._transform);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component c)
			{
				Deactivate(c, true);
				if (c.awoken) CallMessage(c, "OnDestroy");
				c.destroyed = true;
				c.go.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		// ---- messages (found by name, private too, walking base classes) ----
		static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> methodCache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name) => methodCache.GetOrAdd((type, name), k =>
		{
			var list = new List<MethodInfo>();
			for (var t = k.Item1; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == k.Item2 && !m.IsGenericMethodDefinition) list.Add(m);
			return list.ToArray();
		});
		internal static MethodInfo FindMethod(Type type, string name, int argc) => Methods(type, name).FirstOrDefault(m => m.GetParameters().Length == argc);

		internal static bool CallMessage(object target, string name, params object[] args)
		{
			var ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return false;
			var m = ms.FirstOrDefault(x => x.GetParameters().Length == args.Length);
			object[] pass = args;
			if (m == null)
			{
				m = ms.FirstOrDefault(x => x.GetParameters().Length == 0);
				pass = null;
				if (m == null && args.Length == 0 && (m = ms.FirstOrDefault(x => x.GetParameters().Length == 1)) != null)
				{
					var pt = m.GetParameters()[0].ParameterType;
					pass = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
				}
				if (m == null && (m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(object[]))) != null)
					pass = new object[] { args };
				if (m == null) return false;
			}
			if (m.GetParameters().Length == 0) pass = null;
			try
			{
				var r = m.Invoke(target, pass);
				// Any message whose method returns IEnumerator is started as a coroutine here,
				// Update and Awake included, where Unity does this only for some messages such as
				// Start.
				if (r is IEnumerator e && target is MonoBehaviour mb) StartCo(mb, e, name);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
			return true;
		}
		internal static void Send(GameObject g, string name, bool hasArg, object arg, SendMessageOptions options, bool broadcast)
		{
			bool any = false;
			var targets = broadcast ? g.Tree(false).ToList() : g.activeInHierarchy ? new List<GameObject> { g } : new List<GameObject>();
			foreach (var x in targets)
				foreach (var c in x.comps.ToArray())
					if (!c.destroyed && CallMessage(c, name, hasArg ? new[] { arg } : Array.Empty<object>())) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines ----
		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (mb.destroyed || !mb.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!"); return null; }
			var co = new Coroutine { owner = mb, root = e, method = method };
			co.stack.Push(e);
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.done = true; return; }
				if (co.done) return;
				if (!moved) { co.stack.Pop(); if (co.stack.Count == 0) { co.done = true; return; } continue; }
				var y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = y;
				co.readyFrame = frameCount + 1;
				co.phase = 0;
				if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
				else if (y is WaitForEndOfFrame) { co.phase = 2; if (inFrame) co.readyFrame = frameCount; }
				else if (y is WaitForFixedUpdate) co.phase = 1;
				return;
			}
		}
		static void RunCoroutines(int phase)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (co.phase != phase || frameCount < co.readyFrame) continue;
				bool ready = co.wait switch
				{
					WaitForSeconds _ => time >= co.resumeAt,
					Coroutine c => c.done,
					AsyncOperation a => a.isDone,
					_ => true
				};
				if (ready) Step(co);
			}
		}

		// ---- scenes ----
		internal static int SceneIndex(string nameOrPath)
		{
			var n = nameOrPath.Contains('/') || nameOrPath.EndsWith(".unity") ? Path.GetFileNameWithoutExtension(nameOrPath) : nameOrPath;
			int i = scenes.FindIndex(s => s.name == n);
			if (i < 0) Debug.LogError("Scene '" + nameOrPath + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			return i;
		}
		internal static void LoadSceneNow(int index, string path)
		{
			foreach (var g in Roots()) if (!g.keepOnLoad) DestroyNow(g);
			var s = scenes[index];
			active = new Scene(s.name, path.Contains('/') ? path : s.name);
			Safe(s.build);
			foreach (var c in components.ToArray())
				if (!c.destroyed && c.go.activeInHierarchy) CallMessage(c, "OnLevelWasLoaded", index);
		}

		// ---- Instantiate: clone a hierarchy, re-pointing references inside it at the clones ----
		internal static Object Clone(Object original, Transform parent, bool placed, Vector3 pos, Quaternion rot, bool worldStays)
		{
			if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			if (src is null) return original.CloneShallow();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(src, map);
			root._active = false;
			root._name = src._name + "(Clone)";
			foreach (var kv in map) if (kv.Key is Component sc && sc.GetType() != typeof(Transform)) CopyFields(sc, kv.Value, map, 0);
			var rt = root._transform;
			if (placed) { rt.SetParent(parent, false); rt.position = pos; rt.rotation = rot; }
			else if (parent is null || worldStays) { rt.lp = src._transform.position; rt.lr = src._transform.rotation; rt.SetParent(parent, true); }
			else rt.SetParent(parent, false);
			root.SetActive(src._active);
			return original is Component oc ? (Object)map[oc] : root;
		}
		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src._name, src._transform is RectTransform) { tag = src.tag, layer = src.layer, _active = src._active };
			var t = g._transform;
			t.lp = src._transform.lp; t.lr = src._transform.lr; t.ls = src._transform.ls;
			map[src] = g; map[src._transform] = t;
			foreach (var c in src.comps)
			{
				if (c is Transform) continue;
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.go = g;
				g.comps.Add(k);
				components.Add(k);
				map[c] = k;
			}
			foreach (var ch in src._transform.children)
			{
				var cg = CloneTree(ch.go, map);
				cg._transform._parent = t;
				t.children.Add(cg._transform);
			}
			return g;
		}
		static readonly Type[] stopTypes = { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Transform), typeof(ScriptableObject), typeof(Object), typeof(object) };
		static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();
		static FieldInfo[] Fields(Type t) => fieldCache.GetOrAdd(t, type =>
		{
			bool engine = type.Assembly == typeof(Object).Assembly;
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)).ToArray();
		});
		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Arrays and lists of arrays or lists count as serializable here and are deep-copied
			// on Instantiate, while Unity's serializer does not handle such nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return PlainSerializable(t);
		}
		static bool PlainSerializable(Type t) =>
			t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System")
			&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (var t = src.GetType(); t != null && Array.IndexOf(stopTypes, t) < 0; t = t.BaseType)
				foreach (var f in Fields(t)) f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
			if (src is Behaviour b) ((Behaviour)dst)._enabled = b._enabled;
		}
		static object CloneValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Array a)
			{
				if (a.Rank != 1) return a.Clone();
				var r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) r.Add(CloneValue(x, map, depth));
				return r;
			}
			// A nested plain object more than 8 levels down is shared with the original here
			// instead of being copied.
			if (depth < 8 && PlainSerializable(t))
			{
				var r = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, r, map, depth + 1);
				return r;
			}
			return v;
		}
		internal static RectTransform SwapToRect(GameObject g)
		{
			var old = g._transform;
			var r = new RectTransform { go = g, lp = old.lp, lr = old.lr, ls = old.ls, _parent = old._parent, children = old.children, awoken = old.awoken, started = old.started };
			foreach (var ch in r.children) ch._parent = r;
			if (old._parent is not null) { var s = old._parent.children; s[s.IndexOf(old)] = r; }
			g.comps[0] = r;
			g._transform = r;
			components.Add(r);
			old.destroyed = true;
			return r;
		}
	}
}
