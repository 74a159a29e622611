// Stand-in for the Unity engine's player loop: scenes, prefabs, messages, coroutines, the frame.
// The example (the host's part) registers the scenes and prefabs and calls Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<(Object obj, float time)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int building;
		static readonly List<GameObject> built = new List<GameObject>();
		internal static int pendingLevel = -1;
		public static bool quit;
		static readonly List<Action> later = new List<Action>();

		/// <summary>For the plugin stand-ins: runs the action at the start of the next frame, as a service's callback.</summary>
		public static void Later(Action action) => later.Add(action);

		public static IEnumerable<GameObject> Objects => objects.ToArray();

		public static void RegisterScene(int index, Action build) => scenes[index] = build;
		public static void RegisterPrefab(string name, Func<GameObject> build) => prefabs[name] = new GameObject(name, build);

		/// <summary>Builds what is made inside the call as one scene or prefab: Awake runs after the whole of it.</summary>
		internal static T Build<T>(Func<T> make)
		{
			building++;
			T result;
			try { result = make(); }
			finally { building--; }
			if (building == 0)
			{
				var made = built.ToArray();
				built.Clear();
				foreach (var go in made) WakeObject(go);
			}
			return result;
		}

		public static void LoadScene(int index)
		{
			foreach (var go in objects.ToArray())
				if (!RootOf(go).keep) Kill(go);
			Build(() => { scenes[index](); return 0; });
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (building > 0) built.Add(go);
		}

		internal static void Added(Component c)
		{
			if (building == 0 && c.gameObject.activeInHierarchy) Awake(c);
		}

		internal static void WakeTree(GameObject go)
		{
			if (building > 0 || !go.activeInHierarchy) return;
			WakeObject(go);
			foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
		}

		static void WakeObject(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray()) Awake(c);
		}

		static void Awake(Component c)
		{
			if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
		}

		internal static GameObject RootOf(Object obj)
		{
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			return go;
		}

		internal static Object Instantiate(Object original)
		{
			if (original is GameObject prefab && prefab.prefabBuilder != null) return Build(prefab.prefabBuilder);
			throw new ArgumentException("The Object you want to instantiate is null or not a prefab.");
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) doomed.Add((obj, Time.time + t));
		}

		/// <summary>
		/// Destroying here sends no OnDisable or OnDestroy message. Unity calls OnDestroy on each
		/// MonoBehaviour it destroys.
		/// </summary>
		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				foreach (var c in go.components) c.destroyed = true;
				go.transform.parent?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name);
			return methods[(type, name)] = found;
		}

		/// <summary>Calls the named message if the behaviour has it; an exception is printed and the frame goes on.</summary>
		internal static void Send(MonoBehaviour mb, string message, params object[] args)
		{
			var method = FindMethod(mb.GetType(), message);
			if (method == null) return;
			try
			{
				method.Invoke(mb, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		internal static void SendToObject(GameObject go, string message, object arg)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (mb.enabled && !mb.destroyed) Send(mb, message, arg);
		}

		/// <summary>Advances a coroutine by one step; false when it has ended.</summary>
		internal static bool Step(IEnumerator routine)
		{
			// Only an unfinished WWW holds the routine back. Any other yielded value resumes it on
			// the next frame, whereas Unity honours yield instructions such as WaitForSeconds.
			if (routine.Current is WWW www && !www.isDone) return true;
			try
			{
				return routine.MoveNext();
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return false;
			}
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (var go in objects.ToArray())
				foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb.enabled && !mb.destroyed && mb.awoken && go.activeInHierarchy) yield return mb;
		}

		static void Each(string message)
		{
			foreach (var mb in Live())
				if (mb.started) Send(mb, message);
		}

		/// <summary>One frame: Start, FixedUpdate and the physics step, Update, coroutines, LateUpdate, then destruction and level loads.</summary>
		public static void Frame()
		{
			Input.BeginFrame();
			WWW.Settle();
			// Each frame here advances time by exactly fixedDeltaTime times timeScale and runs
			// FixedUpdate and the physics step once, or not at all when timeScale is 0. Unity
			// measures real elapsed time and runs FixedUpdate zero or more times a frame.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (var action in later.ToArray())
			{
				later.Remove(action);
				action();
			}
			foreach (var mb in Live())
				if (!mb.started)
				{
					mb.started = true;
					Send(mb, "Start");
				}
			if (Time.timeScale > 0f)
			{
				Each("FixedUpdate");
				Physics.Step();
			}
			Each("Update");
			foreach (var mb in Live())
				foreach (var routine in mb.coroutines.ToArray())
					if (!Step(routine)) mb.coroutines.Remove(routine);
			Each("LateUpdate");
			foreach (var d in doomed.ToArray())
				if (d.time <= Time.time)
				{
					doomed.Remove(d);
					Kill(d.obj);
				}
			if (pendingLevel > -1)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}
	}
}
