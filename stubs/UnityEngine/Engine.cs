// Stand-in for the Unity 4 engine's player loop and scene loading. Engine is the host's side of it:
// the host program registers its scenes, builds them, feeds the input and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Scene names in build order, and the host's builder that makes a scene's objects.</summary>
		public static List<string> scenes = new List<string>();
		public static Action<string> sceneBuilder;
		public static bool quitRequested;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static List<Tuple<Object, float>> destroys = new List<Tuple<Object, float>>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		static bool building;
		static string levelToLoad;
		static int frameCount;
		static float fixedTimeLeft;

		/// <summary>Forgets every object, timer and setting: a fresh engine.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList())
				DestroyNow(g);
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Physics2D.contacts.Clear();
			PlayerPrefs.values.Clear();
			levelToLoad = null;
			quitRequested = false;
			frameCount = 0;
			fixedTimeLeft = 0;
			Time.time = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			Input.Reset();
		}

		/// <summary>Removes the object and its children from the scene: the engine keeps it as a prefab.</summary>
		public static void MakePrefab(GameObject prefab)
		{
			foreach (GameObject g in Hierarchy(prefab))
				objects.Remove(g);
			prefab.isPrefab = true;
		}

		/// <summary>Drops every object not kept on load, builds the named scene, then wakes it.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
				DestroyNow(g);
			Application.loadedLevelName = name;
			Time.levelLoadedAt = Time.time;
			building = true;
			try {
				sceneBuilder(name);
			} finally {
				building = false;
			}
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
				Wake(g);
		}

		internal static void RequestLoad(string name)
		{
			if (scenes.Contains(name))
				levelToLoad = name;
			else
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		/// <summary>One frame of Time.fixedDeltaTime: Start, FixedUpdate and physics, OnMouseDown, Update,
		/// coroutines and Invoke, LateUpdate, then the deferred destroys and level load. Says whether a
		/// level was loaded.</summary>
		public static bool Frame()
		{
			frameCount++;
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();

			for (List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
				foreach (MonoBehaviour b in fresh) {
					b.started = true;
					Call(b, "Start");
				}

			for (fixedTimeLeft += Time.deltaTime; fixedTimeLeft > Time.fixedDeltaTime * 0.999f; fixedTimeLeft -= Time.fixedDeltaTime) {
				Broadcast("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				StepCoroutines(w => w is WaitForFixedUpdate);
			}

			RaycastHit hit;
			if (Input.GetMouseButtonDown(0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity))
				foreach (MonoBehaviour b in hit.collider.gameObject.components.OfType<MonoBehaviour>().ToList())
					Call(b, "OnMouseDown");

			Broadcast("Update");
			StepCoroutines(w => w == null || (w is WaitForSeconds && ((WaitForSeconds)w).resumeAt <= Time.time) || (w is WWW && ((WWW)w).isDone));
			foreach (var call in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
				invokes.Remove(call);
				if (call.Item1 && call.Item1.gameObject.activeInHierarchy)
					Call(call.Item1, call.Item2);
			}
			Broadcast("LateUpdate");

			foreach (var d in destroys.Where(d => d.Item2 <= Time.time).ToList()) {
				destroys.Remove(d);
				DestroyNow(d.Item1);
			}
			if (levelToLoad == null)
				return false;
			string name = levelToLoad;
			levelToLoad = null;
			LoadScene(name);
			return true;
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
				.Where(b => b.awoken && b.enabled).ToList();
		}

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b && b.started && b.gameObject.activeInHierarchy)
					Call(b, method);
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToList())
				foreach (GameObject h in Hierarchy(child.gameObject))
					yield return h;
		}

		internal static IEnumerable<Component> FindAll(Type type)
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
		}

		/// <summary>Calls Awake on each behaviour of the object and its children that is active and not yet awake.</summary>
		internal static void Wake(GameObject g)
		{
			if (building || g.isPrefab)
				return;
			foreach (GameObject h in Hierarchy(g).ToList())
				foreach (MonoBehaviour b in h.components.OfType<MonoBehaviour>().ToList())
					if (!b.awoken && h.activeInHierarchy) {
						b.awoken = true;
						Call(b, "Awake");
					}
		}

		/// <summary>Calls the method of this name, private ones too, with the value if it takes one.
		/// Says whether there was such a method; an exception in it is logged.</summary>
		internal static bool Call(MonoBehaviour b, string name, object value = null)
		{
			var key = Tuple.Create(b.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null)
				return false;
			try {
				m.Invoke(b, m.GetParameters().Length == 1 ? new[] { value } : null);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static void Step(Coroutine c)
		{
			coroutines.Remove(c);
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more)
				return;
			c.waitingFor = c.routine.Current;
			c.frame = frameCount;
			if (c.waitingFor is WaitForSeconds)
				((WaitForSeconds)c.waitingFor).resumeAt = Time.time + ((WaitForSeconds)c.waitingFor).seconds;
			coroutines.Add(c);
		}

		static void StepCoroutines(Func<object, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToList()) {
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
					coroutines.Remove(c);
				else if (c.frame < frameCount && ready(c.waitingFor))
					Step(c);
			}
		}

		internal static void DestroyLater(Object obj, float t)
		{
			destroys.Add(Tuple.Create(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null) {
				g.transform.SetParent(null, false);
				foreach (GameObject h in Hierarchy(g).ToList()) {
					h.destroyed = true;
					h.components.ForEach(x => x.destroyed = true);
					objects.Remove(h);
				}
			} else if (c != null) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		/// <summary>Copies the object and its children with every component's serialized fields;
		/// references into the copied hierarchy point at the copies. Then wakes the copy.</summary>
		internal static GameObject Copy(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			var pairs = new List<Tuple<Component, Component>>();
			GameObject root = null;
			foreach (GameObject g in Hierarchy(original).ToList()) {
				GameObject copy = new GameObject(g == original ? g.name + "(Clone)" : g.name) { tag = g.tag, layer = g.layer, activeSelfValue = g.activeSelfValue };
				map[g] = copy;
				pairs.Add(Tuple.Create((Component)g.transform, (Component)copy.transform));
				foreach (Component c in g.components.Skip(1))
					pairs.Add(Tuple.Create(c, copy.Attach((Component)Activator.CreateInstance(c.GetType(), true))));
				if (root == null)
					root = copy;
				else
					copy.transform.SetParent(((GameObject)map[g.transform.parent.gameObject]).transform, false);
			}
			foreach (var p in pairs)
				map[p.Item1] = p.Item2;
			foreach (var p in pairs)
				CopyFields(p.Item1, p.Item2, map);
			root.transform.localPosition = position ?? original.transform.position;
			root.transform.localRotation = rotation ?? original.transform.rotation;
			Wake(root);
			return root;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					object value;
					if (CopyValue(f.GetValue(from), map, out value))
						f.SetValue(to, value);
				}
		}

		/// <summary>Values as the engine serializes them: plain values, strings, objects (mapped to their
		/// copies), arrays and lists of those. Anything else is left as the new component made it.</summary>
		static bool CopyValue(object v, Dictionary<Object, Object> map, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsValueType)
				return true;
			Object o = v as Object;
			if (o != null) {
				Object mapped;
				if (map.TryGetValue(o, out mapped))
					copy = mapped;
				return true;
			}
			if (v is Array || (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))) {
				IList from = (IList)v;
				IList to = v is Array ? Array.CreateInstance(v.GetType().GetElementType(), from.Count) : (IList)Activator.CreateInstance(v.GetType());
				for (int i = 0; i < from.Count; i++) {
					object element;
					CopyValue(from[i], map, out element);
					if (v is Array)
						to[i] = element;
					else
						to.Add(element);
				}
				copy = to;
				return true;
			}
			return false;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		internal static float levelLoadedAt;
		public static float timeSinceLevelLoad { get { return time - levelLoadedAt; } }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		static bool held, wasHeld, down, up;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>The host's side: where the mouse is (in screen pixels) and whether its left button
		/// is held from the next frame on.</summary>
		public static void SetMouse(Vector3 screenPosition, bool buttonHeld)
		{
			mousePosition = screenPosition;
			held = buttonHeld;
		}

		/// <summary>The host's side: the key goes down in the next frame.</summary>
		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void BeginFrame()
		{
			down = held && !wasHeld;
			up = !held && wasHeld;
			wasHeld = held;
			keysDown = keys;
			keys = new HashSet<KeyCode>();
		}

		internal static void Reset()
		{
			held = wasHeld = down = up = false;
			keys.Clear();
			keysDown.Clear();
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, LinuxPlayer }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get { return Engine.scenes.IndexOf(loadedLevelName); } }

		/// <summary>Loads the scene at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void LoadLevel(int index) { Engine.RequestLoad(index >= 0 && index < Engine.scenes.Count ? Engine.scenes[index] : index.ToString()); }

		/// <summary>No browser here: the address is printed.</summary>
		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
		public static void Quit() { Engine.quitRequested = true; }

		public static RuntimePlatform platform
		{
			get {
				if (OperatingSystem.IsWindows())
					return RuntimePlatform.WindowsPlayer;
				return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
			}
		}
	}

	/// <summary>Writes to standard output.</summary>
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e)
		{
			string at = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Console.WriteLine(e.GetType().Name + ": " + e.Message + " " + at);
		}
		/// <summary>An editor aid: there is no scene view to draw in.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public class WaitForSeconds
	{
		internal float seconds, resumeAt;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForFixedUpdate { }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.EventSystems
{
	/// <summary>No UI of the EventSystem's kind here: the pointer is never over it.</summary>
	public class EventSystem : MonoBehaviour
	{
		public bool IsPointerOverGameObject() { return false; }
	}
}
