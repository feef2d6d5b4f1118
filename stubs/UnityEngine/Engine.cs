// Stand-in for the Unity engine: the player loop. This class is the stand-in's own (Unity has no
// equal): the host registers scene and resource builders, loads the first scene and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static int building_assets;

		static int loading_scene;
		static List<Component> pending_awake = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pending_destroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Tuple<string, bool, AsyncOperation>> pending_loads = new List<Tuple<string, bool, AsyncOperation>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded_resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly string[] loop_messages = { "FixedUpdate", "Update", "LateUpdate" };
		static readonly Dictionary<Type, MethodInfo[]> loops = new Dictionary<Type, MethodInfo[]>();
		static readonly MonoBehaviour[][] phase_scripts = new MonoBehaviour[3][];
		static int phase_version = -1;
		static readonly List<MonoBehaviour> unstarted = new List<MonoBehaviour>();

		// Bumped by every change of what is loaded or active; the active components are kept until then.
		internal static int version;
		static int active_version = -1;
		static Component[] active_components;

		/// <summary>Exceptions thrown by scripts; like Unity, the frame goes on after logging them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		public static string ActiveScene { get; private set; } = "";

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterResource(string path, Func<Object> build) { resources[path] = build; }

		/// <summary>Builds an object outside the scene, as a prefab asset: no messages, not found by searches.</summary>
		public static T Prefab<T>(Func<T> build)
		{
			building_assets++;
			try { return build(); }
			finally { building_assets--; }
		}

		/// <summary>Loads a scene at once, in place of the loaded one.</summary>
		public static void LoadScene(string name) { BuildScene(name, false); }

		/// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
		public static void Frame(float dt = 1f / 60f)
		{
			Time.BeginFrame(dt);
			RunStarts();
			while (Time.fixed_time + Time.fixedDeltaTime <= Time.now + 1e-6)
			{
				Time.BeginFixed();
				Phase(0);
				foreach (Rigidbody rb in SceneComponents(false).OfType<Rigidbody>().ToArray())
					rb.Step(Time.fixedDeltaTime);
				RunCoroutines(2);
				Time.in_fixed = false;
			}
			RunStarts();
			Phase(1);
			RunCoroutines(0);
			Phase(2);
			RunCoroutines(1);
			ProcessDestroys();
			ProcessLoads();
		}

		/// <summary>Runs frames of dt for the given real seconds.</summary>
		public static void Run(float seconds, float dt = 1f / 60f)
		{
			for (int n = Mathf.CeilToInt(seconds / dt - 1e-4f); n > 0; n--)
				Frame(dt);
		}

		/// <summary>Unloads everything and empties time, input and PlayerPrefs; registrations stay.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray())
				foreach (GameObject sub in g.Walk(true).ToArray())
				{
					sub.destroyed = true;
					foreach (Component c in sub.components)
						c.destroyed = true;
				}
			roots.Clear();
			version++;
			coroutines.Clear();
			unstarted.Clear();
			pending_awake.Clear();
			pending_destroy.Clear();
			pending_loads.Clear();
			loaded_resources.Clear();
			Errors.Clear();
			ActiveScene = "";
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			AudioListener.pause = false;
			AudioListener.volume = 1f;
			Shader.globals.Clear();
		}

		internal static void Report(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Errors.Add(e);
			Debug.LogException(e);
		}

		// ---- objects ----

		internal static IEnumerable<GameObject> SceneObjects(bool includeInactive) =>
			roots.ToArray().SelectMany(r => r.Walk(includeInactive));

		internal static IEnumerable<Component> SceneComponents(bool includeInactive)
		{
			if (includeInactive)
				return SceneObjects(true).SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed);
			if (active_version != version)
			{
				active_components = SceneObjects(false).SelectMany(g => g.components).Where(c => !c.destroyed).ToArray();
				active_version = version;
			}
			return active_components;
		}

		internal static Component NewComponent(Type type)
		{
			if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Component)Activator.CreateInstance(type, true);
			return (Component)RuntimeHelpers.GetUninitializedObject(type);
		}

		internal static void Added(Component c)
		{
			version++;
			if (!c.m_go.in_scene)
				return;
			if (loading_scene > 0)
				pending_awake.Add(c);
			else if (c.m_go.activeInHierarchy)
				Awaken(c);
		}

		static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed)
				return;
			c.awoken = true;
			if (c is MonoBehaviour m)
			{
				unstarted.Add(m);
				Call(m, "Awake", null, false);
				if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy)
					Call(m, "OnEnable", null, false);
			}
		}

		internal static void ActivationChanged(GameObject go, bool now_active)
		{
			version++;
			foreach (GameObject g in Subtree(go).ToArray())
				foreach (Component c in g.components.ToArray())
				{
					if (now_active && !c.awoken)
						Awaken(c);
					else if (c is MonoBehaviour m && m.awoken && m.enabled)
					{
						if (!now_active)
							StopCoroutines(m);
						Call(m, now_active ? "OnEnable" : "OnDisable", null, false);
					}
				}
		}

		// go and the descendants whose own active flags are on.
		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf)
					foreach (GameObject g in Subtree(t.gameObject))
						yield return g;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
				return (Object)CopyPlain(original);
			GameObject src = original is GameObject g ? g : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building_assets++;
			GameObject root;
			try { root = CopyTree(src, map); }
			finally { building_assets--; }
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from)
					CopyFields(from, (Component)pair.Value, map);
			root.name = src.name + "(Clone)";
			if (position.HasValue)
			{
				root.transform.position = position.Value;
				root.transform.rotation = rotation.Value;
			}
			if (building_assets == 0)
			{
				foreach (GameObject sub in root.Walk(true))
					sub.in_scene = true;
				roots.Add(root);
				version++;
				foreach (GameObject sub in root.Walk(false).ToArray())
					foreach (Component c in sub.components.ToArray())
						Added(c);
			}
			return original is GameObject ? root : map[original];
		}

		static object CopyPlain(object o)
		{
			object copy = RuntimeHelpers.GetUninitializedObject(o.GetType());
			for (Type t = o.GetType(); t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, f.GetValue(o));
			return copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.SetActive(src.activeSelf);
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component copy = NewComponent(c.GetType());
					copy.m_go = go;
					go.components.Add(copy);
					map[c] = copy;
				}
			foreach (Transform child in src.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Transform)
				return;
			if (from is Behaviour b)
				((Behaviour)to).enabled = b.enabled;
			// Every instance field declared below MonoBehaviour is copied, private and
			// non-serialized ones included. Unity's Instantiate copies only serialized fields and
			// leaves the others at the values its constructor and initializers give.
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out Object r) ? r : o;
			if (v is Array a)
			{
				// A multidimensional array is cloned as it is, with no remapping of its elements.
				// Unity does not serialize such arrays, so there a clone keeps its own initial
				// value for the field.
				if (a.Rank != 1)
					return a.Clone();
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l)
					n.Add(Remap(e, map));
				return n;
			}
			// Any other reference, such as a dictionary or a plain class object, ends up shared by
			// the original and the clone. In Unity a non-serialized field is not copied at all,
			// and a serializable plain class is copied by value.
			return v;
		}

		internal static void Destroy(Object obj, float delay)
		{
			pending_destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> p in pending_destroy.ToArray())
				if (p.Value <= Time.time)
				{
					pending_destroy.Remove(p);
					if (p.Key)
						DestroyNow(p.Key);
				}
		}

		internal static void DestroyNow(Object obj)
		{
			version++;
			if (obj is GameObject g)
			{
				GameObject[] all = g.Walk(true).ToArray();
				foreach (GameObject sub in all)
					foreach (Component c in sub.components.ToArray())
						Farewell(c);
				foreach (GameObject sub in all)
				{
					foreach (Component c in sub.components)
						c.destroyed = true;
					sub.destroyed = true;
				}
				if (g.transform.parent != null)
					g.transform.parent.children.Remove(g.transform);
				roots.Remove(g);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform silently does nothing here. Unity also refuses it, but
				// logs an error.
				if (c is Transform)
					return;
				Farewell(c);
				c.destroyed = true;
				c.m_go.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void Farewell(Component c)
		{
			if (c is MonoBehaviour m && m.awoken && !m.destroyed)
			{
				if (m.enabled && m.gameObject.activeInHierarchy)
					Call(m, "OnDisable", null, false);
				Call(m, "OnDestroy", null, false);
				StopCoroutines(m);
			}
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			(Type, string, int) key = (type, name, parameters);
			if (methods.TryGetValue(key, out MethodInfo found))
				return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToArray();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == parameters) ?? ms.FirstOrDefault();
			}
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a message on a script, if it has it; errors are reported, not thrown.</summary>
		internal static void Call(MonoBehaviour m, string name, object arg, bool with_arg)
		{
			MethodInfo method = FindMethod(m.GetType(), name, with_arg ? 1 : 0);
			if (method == null)
				return;
			Invoke(m, method, method.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		static void Invoke(MonoBehaviour m, MethodInfo method, object[] args)
		{
			try
			{
				if (method.Invoke(m, args) is IEnumerator e)
					StartCoroutine(m, e);
			}
			catch (Exception e)
			{
				Report(e);
			}
		}

		// Start runs once, before the first update of an enabled script on an active object.
		static void RunStarts()
		{
			foreach (MonoBehaviour m in unstarted.ToArray())
				if (m.destroyed)
					unstarted.Remove(m);
				else if (m.enabled && m.gameObject.activeInHierarchy)
				{
					unstarted.Remove(m);
					m.started = true;
					Call(m, "Start", null, false);
				}
		}

		// 0 FixedUpdate, 1 Update, 2 LateUpdate: the active scripts that have it, kept until the
		// scene changes; while it is unchanged they are all still active.
		static void Phase(int message)
		{
			if (phase_version != version)
			{
				MonoBehaviour[] scripts = ((Component[])SceneComponents(false)).OfType<MonoBehaviour>().ToArray();
				for (int i = 0; i < 3; i++)
					phase_scripts[i] = scripts.Where(m => Loop(m.GetType())[i] != null).ToArray();
				phase_version = version;
			}
			foreach (MonoBehaviour m in phase_scripts[message])
				if (m.started && m.enabled && !m.destroyed && (phase_version == version || m.gameObject.activeInHierarchy))
					Invoke(m, Loop(m.GetType())[message], null);
		}

		static MethodInfo[] Loop(Type type)
		{
			if (!loops.TryGetValue(type, out MethodInfo[] found))
				loops[type] = found = loop_messages.Select(n => FindMethod(type, n, 0)).ToArray();
			return found;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner)
					c.done = true;
		}

		static void Advance(Coroutine c)
		{
			try
			{
				while (true)
				{
					IEnumerator top = c.stack.Peek();
					if (!top.MoveNext())
					{
						c.stack.Pop();
						if (c.stack.Count == 0)
						{
							c.done = true;
							return;
						}
						continue;
					}
					if (top.Current is IEnumerator nested)
					{
						c.stack.Push(nested);
						continue;
					}
					c.wait = top.Current;
					c.yield_frame = Time.frameCount;
					if (c.wait is WaitForSeconds w)
						c.resume_at = Time.time + w.seconds;
					return;
				}
			}
			catch (Exception e)
			{
				c.done = true;
				Report(e);
			}
		}

		// kind: 0 after Update, 1 at the end of the frame, 2 after a fixed step.
		static void RunCoroutines(int kind)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy))
					c.done = true;
				if (!c.done && Ready(c, kind))
					Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static bool Ready(Coroutine c, int kind)
		{
			object w = c.wait;
			if (w is WaitForEndOfFrame)
				return kind == 1;
			if (w is WaitForFixedUpdate)
				return kind == 2;
			if (kind != 0 || Time.frameCount <= c.yield_frame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= c.resume_at;
			if (w is AsyncOperation op)
				return op.isDone;
			if (w is Coroutine other)
				return other.done;
			return true;
		}

		// ---- scenes and resources ----

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			pending_loads.Add(Tuple.Create(name, additive, op));
			return op;
		}

		static void ProcessLoads()
		{
			Tuple<string, bool, AsyncOperation>[] loads = pending_loads.ToArray();
			pending_loads.Clear();
			foreach (Tuple<string, bool, AsyncOperation> load in loads)
			{
				BuildScene(load.Item1, load.Item2);
				load.Item3.isDone = true;
			}
		}

		static void BuildScene(string name, bool additive)
		{
			if (!scenes.TryGetValue(name, out Action build))
				throw new InvalidOperationException("Scene '" + name + "' couldn't be loaded: no scene is registered under that name.");
			if (!additive)
			{
				foreach (GameObject g in roots.ToArray())
					DestroyNow(g);
				ActiveScene = name;
			}
			loading_scene++;
			try { build(); }
			finally { loading_scene--; }
			List<Component> awake = pending_awake;
			pending_awake = new List<Component>();
			foreach (Component c in awake)
				if (!c.destroyed && c.m_go.activeInHierarchy)
					Awaken(c);
		}

		internal static Object LoadResource(string path)
		{
			if (loaded_resources.TryGetValue(path, out Object o))
				return o;
			if (!resources.TryGetValue(path, out Func<Object> build))
				throw new InvalidOperationException("Resources.Load: nothing is registered under '" + path + "'.");
			o = Prefab(build);
			loaded_resources[path] = o;
			return o;
		}
	}
}
