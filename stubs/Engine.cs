// Part of the plain stand-in for the Unity engine: the player loop, timers, coroutines, destroys and level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	static class Engine
	{
		internal class Timer { public MonoBehaviour owner; public string method; public float due, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<Component> awoken = new HashSet<Component>(), started = new HashSet<Component>();
		internal static int building;
		internal static string pendingLevel;
		internal static int pendingIndex = -1;
		internal static Action physicsStep, animationStep;

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.inScene).ToArray(); }

		internal static Type TypeByName(string name)
		{
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		internal static void Reset()
		{
			objects.Clear(); toDestroy.Clear(); timers.Clear(); coroutines.Clear(); awoken.Clear(); started.Clear();
			building = 0; pendingLevel = null; pendingIndex = -1;
		}

		/// <summary>A component added at run time wakes at once on an active object; during a scene build, when the build ends.</summary>
		internal static void Added(Component c)
		{
			if (building == 0 && c.gameObject.inScene && c.gameObject.active) Wake(c);
		}
		internal static void Activated(GameObject go)
		{
			if (building == 0 && go.inScene) foreach (Component c in go.components.ToArray()) Wake(c);
		}
		static void Wake(Component c)
		{
			if (c.destroyed || !awoken.Add(c)) return;
			Messages.Call(c, "Awake", null);
			if (!(c is Behaviour b) || b.enabled) Messages.Call(c, "OnEnable", null);
		}
		internal static void WakeAll()
		{
			foreach (GameObject go in Live()) if (go.active) foreach (Component c in go.components.ToArray()) Wake(c);
		}
		/// <summary>Registers a copied tree in the scene and wakes it, as Instantiate does.</summary>
		internal static void AddTree(GameObject root)
		{
			List<GameObject> all = new List<GameObject>();
			void Walk(GameObject g) { all.Add(g); foreach (Transform c in g.transform.children) Walk(c.gameObject); }
			Walk(root);
			objects.AddRange(all);
			if (building == 0) foreach (GameObject g in all) if (g.active) foreach (Component c in g.components.ToArray()) Wake(c);
		}

		static bool Runs(Component c) { return !c.destroyed && c.gameObject.active && c.gameObject.inScene && (!(c is Behaviour b) || b.enabled) && awoken.Contains(c); }
		static List<Component> Behaviours() { return Live().SelectMany(g => g.components).Where(c => c is MonoBehaviour).ToList(); }

		internal static void Frame()
		{
			foreach (Component c in Behaviours()) if (Runs(c) && started.Add(c)) Messages.Call(c, "Start", null);
			foreach (Component c in Behaviours()) if (Runs(c)) Messages.Call(c, "Update", null);
			RunTimers();
			RunCoroutines(false);
			animationStep?.Invoke();
			foreach (Component c in Behaviours()) if (Runs(c)) Messages.Call(c, "LateUpdate", null);
			GUI.BeginFrame();
			foreach (GameObject go in Live()) if (go.active) foreach (Component c in go.components) if (c is GUIElement e && e.enabled) e.Draw();
			foreach (Component c in Behaviours()) if (Runs(c)) Messages.Call(c, "OnGUI", null);
			RunCoroutines(true);
			// FixedUpdate runs exactly once per frame here, after OnGUI, whatever fixedDeltaTime,
			// timeScale or the step length are. Unity runs it zero or more times per frame by
			// fixedDeltaTime, before Update.
			foreach (Component c in Behaviours()) if (Runs(c)) Messages.Call(c, "FixedUpdate", null);
			physicsStep?.Invoke();
			RunDestroys();
			if (pendingLevel != null || pendingIndex >= 0) LoadPending();
		}

		static void RunTimers()
		{
			foreach (Timer t in timers.ToArray())
			{
				if (!timers.Contains(t) || t.due > Time.time) continue;
				if (t.owner.destroyed) { timers.Remove(t); continue; }
				if (t.repeat > 0) t.due += t.repeat; else timers.Remove(t);
				Messages.Call(t.owner, t.method, null);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine { owner = owner, methodName = methodName };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			Advance(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.active) { co.done = true; continue; }
				if (co.endOfFrame != endOfFrame || co.waitUntil > Time.time || (co.waitFor != null && !co.waitFor.done)) continue;
				Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Runs a coroutine to its next yield and records what it waits for.</summary>
		static void Advance(Coroutine co)
		{
			co.waitFor = null; co.endOfFrame = false; co.waitUntil = 0;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.done = true; return; }
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				else if (y is WaitForEndOfFrame) co.endOfFrame = true;
				else if (y is Coroutine inner) co.waitFor = inner;
				else if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				return;
			}
			co.done = true;
		}

		static void RunDestroys()
		{
			foreach (Object o in toDestroy.ToArray())
				if (o.destroyAt <= Time.time) { toDestroy.Remove(o); DestroyNow(o); }
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				// Only OnDestroy is sent here. Unity first sends OnDisable to active, enabled
				// behaviours.
				foreach (Component c in go.components.ToArray()) { Messages.Call(c, "OnDestroy", null); c.destroyed = true; }
				go.destroyed = true;
				if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				Messages.Call(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
			timers.RemoveAll(t => t.owner.destroyed);
		}

		static void LoadPending()
		{
			int index = pendingIndex >= 0 ? pendingIndex : Host.scenes.FindIndex(s => s.Key == pendingLevel);
			string name = pendingLevel;
			pendingLevel = null; pendingIndex = -1;
			if (index < 0 || index >= Host.scenes.Count)
			{
				Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in Live()) if (go.transform.parentRef == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevel = index;
			Application.loadedLevelName = Host.scenes[index].Key;
			Host.Write("[scene] " + Host.scenes[index].Key);
			Host.Build(Host.scenes[index].Value);
			foreach (GameObject go in Live()) Messages.Send(go, "OnLevelWasLoaded", index);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
		public static bool lockCursor;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WiiPlayer, WindowsEditor, IPhonePlayer, PS3, XBOX360, Android, LinuxPlayer }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount { get { return Host.scenes.Count; } }
		/// <summary>
		/// The platform is fixed in this stub, while Unity reports the platform the player actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		/// <summary>
		/// This is always false in this stub, while Unity gives true inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; Engine.pendingIndex = -1; }
		public static void LoadLevel(int index) { Engine.pendingIndex = index; Engine.pendingLevel = null; }
		/// <summary>
		/// This only sets a flag for the host and writes a line, while Unity's player closes the
		/// application.
		/// </summary>
		public static void Quit() { Host.QuitRequested = true; Host.Write("[quit]"); }
	}

	public static class Debug
	{
		/// <summary>
		/// This is always true in this stub, so guarded error logs always print. Unity gives false
		/// in a non-development player build.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Host.Write("[log] " + message); }
		/// <summary>
		/// The context object is ignored here, while Unity uses it to highlight that object when
		/// the message is selected in the console.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Host.Write("[warning] " + message); }
		public static void LogError(object message) { Host.Write("[error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
		/// <summary>
		/// These draw nothing and Break does not pause. Unity shows the lines in the Scene view and
		/// Break pauses the editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void Break() { }
	}

	/// <summary>The host's side of the stand-in: the scene table, one frame at a time, input, the frame's GUI draws and the log.</summary>
	public static class Host
	{
		public static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		public static readonly List<string> Log = new List<string>();
		public static bool QuitRequested;
		public static bool Echo;
		public static IReadOnlyList<GUI.Draw> Draws { get { return GUI.draws; } }

		internal static void Write(string line) { Log.Add(line); if (Echo) Console.WriteLine(line); }

		/// <summary>Clears every object, timer and setting of the engine and sets the scene table.</summary>
		public static void Reset(params KeyValuePair<string, Action>[] table)
		{
			Engine.Reset();
			scenes.Clear(); scenes.AddRange(table);
			Log.Clear(); QuitRequested = false; GUI.BeginFrame(); GUI.skin = new GUISkin();
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1; Time.frameCount = 0; Time.realtimeSinceStartup = 0;
			Input.Reset(); Screen.width = 1024; Screen.height = 768;
			Application.loadedLevel = 0; Application.loadedLevelName = null;
		}

		/// <summary>Builds objects as a scene does: their components wake when the build ends, after their fields are set.</summary>
		public static void Build(Action build)
		{
			Engine.building++;
			try { build(); }
			finally { Engine.building--; }
			if (Engine.building == 0) Engine.WakeAll();
		}

		/// <summary>Asks for a scene by name or index; it is built at the end of the next frame.</summary>
		public static void Load(string name) { Application.LoadLevel(name); Step(0); }
		public static void Load(int index) { Application.LoadLevel(index); Step(0); }

		/// <summary>Marks an object as a prefab: out of the scene, copied by Instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			void Out(GameObject g) { g.inScene = false; foreach (Transform c in g.transform.children) Out(c.gameObject); }
			Out(go);
			return go;
		}

		/// <summary>Runs one frame of the player loop after time has moved on by dt (scaled by Time.timeScale).</summary>
		public static void Step(float dt = 1 / 60f)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;
			Engine.Frame();
			Input.EndFrame();
		}
		public static void Run(int frames, float dt = 1 / 60f) { for (int i = 0; i < frames; i++) Step(dt); }
		public static void RunFor(float seconds, float dt = 1 / 60f) { for (float t = 0; t < seconds; t += dt) Step(dt); }

		public static void Key(KeyCode key, bool down) { Input.Set(Input.KeyName(key), down); }
		public static void Key(string name, bool down) { Input.Set(name, down); }
		/// <summary>Presses a key for one frame and lets it go in the next.</summary>
		public static void Press(KeyCode key) { Key(key, true); Step(); Key(key, false); Step(); }
		public static void Mouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
		public static void MouseButton(int button, bool down) { Input.Set("mouse " + button, down); }
		/// <summary>Clicks a mouse button at a screen point (y up from the bottom, as Input.mousePosition).</summary>
		public static void Click(int button, float x, float y) { Mouse(x, y); MouseButton(button, true); Step(); MouseButton(button, false); Step(); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }

		/// <summary>The frame's draws as text lines, for printing the screen.</summary>
		public static IEnumerable<string> ScreenText()
		{
			return GUI.draws.Select(d => d.ToString());
		}
	}
}
