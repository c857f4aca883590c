// Stands in for the Unity engine: the frame loop the host drives, time, screen, application,
// saved preferences and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// What happened, for the host to print and clear.
		public static readonly List<string> Events = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<MonoBehaviour> sceneQueue = new List<MonoBehaviour>();
		static bool building;
		static int frame;
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// As a new process: nothing in the scene, everything at its start value.
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear();
			components.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			sceneQueue.Clear();
			building = false;
			frame = 0;
			Events.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			iPhoneKeyboard.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
		}

		// Scripts made from here to EndScene get no Awake yet, as in a scene being loaded.
		public static void BeginScene()
		{
			building = true;
		}

		// Awake for every script made since BeginScene, in creation order; an inactive object's
		// scripts get theirs when it is first activated.
		public static void EndScene()
		{
			building = false;
			var queue = new List<MonoBehaviour>(sceneQueue);
			sceneQueue.Clear();
			foreach (MonoBehaviour mb in queue) Wake(mb);
		}

		// One frame.
		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			if (Time.deltaTime > 0) Physics.Simulate(Time.deltaTime);
			var scripts = components.OfType<MonoBehaviour>().ToList();
			StartNew(scripts);
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && mb.started) Call(mb, "Update");
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.Live) co.done = true;
				else if (co.frame != frame && Time.time >= co.resumeAt) Advance(co);
			}
			coroutines.RemoveAll(co => co.done);
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && mb.started) Call(mb, "LateUpdate");
			// A script made during this frame gets its Start before any physics message reaches it.
			if (Time.deltaTime > 0) {
				StartNew(components.OfType<MonoBehaviour>().ToList());
				Physics.Triggers();
			}
			UpdateVisibility();
			DestroyPending();
			Input.EndFrame();
		}

		// Start for each running script of the list that has not had it yet.
		static void StartNew(List<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && !mb.started) {
					mb.started = true;
					Call(mb, "Start");
				}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.go.Live; }

		// A component was made: a script gets its Awake now, at EndScene or at its object's activation.
		internal static void Born(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null) return;
			if (building) sceneQueue.Add(mb);
			else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.awoken || mb.go.isAsset) return;
			if (mb.go.activeSelf) Awake(mb);
			else mb.pendingAwake = true;
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.pendingAwake = false;
			mb.awoken = true;
			Call(mb, "Awake");
		}

		internal static void Activated(GameObject go)
		{
			if (go.isAsset) return;
			foreach (Component c in go.components.ToList()) {
				var mb = c as MonoBehaviour;
				if (mb != null && mb.pendingAwake && !mb.destroyed && go.activeSelf) Awake(mb);
			}
		}

		internal static void Advance(Coroutine co)
		{
			co.frame = frame;
			if (!co.routine.MoveNext()) {
				co.done = true;
				return;
			}
			var wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait != null ? Time.time + wait.seconds : float.MinValue;
		}

		// Renderers inside Camera.main's view are visible; OnBecameInvisible when that turns false.
		static void UpdateVisibility()
		{
			Camera cam = Camera.main;
			foreach (Component c in components.ToList()) {
				var r = c as Renderer;
				if (r == null || r.destroyed) continue;
				bool seen = cam != null && r.enabled && r.go.Live && cam.Sees(r.transform.position, r.transform.lossyScale.magnitude * 0.5f);
				bool lost = r.visible && !seen;
				r.visible = seen;
				if (lost && r.go.Live) Send(r.go, "OnBecameInvisible", null);
			}
		}

		static void DestroyPending()
		{
			var queue = new List<Object>(destroyQueue);
			destroyQueue.Clear();
			foreach (Object o in queue) {
				var go = o as GameObject;
				var c = o as Component;
				if (go != null) DestroyTree(go);
				else if (c != null && !(c is Transform)) {
					c.destroyed = true;
					c.go.components.Remove(c);
				} else o.destroyed = true;
			}
			objects.RemoveAll(x => x.destroyed);
			components.RemoveAll(x => x.destroyed);
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			Transform t = go.transform;
			foreach (Transform child in t.children.ToList()) DestroyTree(child.go);
			if (t.parentT != null) t.parentT.children.Remove(t);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
		}

		// A message to every script on the object, whatever its access; arg null means no argument.
		internal static void Send(GameObject go, string method, object arg)
		{
			foreach (Component c in go.components.ToList()) {
				var mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed && !mb.destroyPending) Call(mb, method, arg);
			}
		}

		static void Call(MonoBehaviour mb, string method, object arg = null)
		{
			MethodInfo m = Message(mb.GetType(), method, arg != null);
			if (m != null) m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, arg != null ? new object[] { arg } : null, null);
		}

		// The script's own method of that name (the most derived), public or not.
		static MethodInfo Message(Type type, string name, bool withArgument)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (messages.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0)) { found = m; break; }
			messages[key] = found;
			return found;
		}
	}

	public static class Time
	{
		// Frame time x timeScale.
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;

		internal static void Reset()
		{
			deltaTime = 0;
			time = 0;
			timeScale = 1;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
		// The system's own setting until the game sets one.
		public static int sleepTimeout { get; set; } = -2;

		internal static void Reset()
		{
			width = 640;
			height = 960;
			sleepTimeout = -2;
		}
	}

	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		// -1: as fast as the platform goes.
		public static int targetFrameRate { get; set; } = -1;
		// Set by Quit; the host ends the run.
		public static bool quitRequested;

		public static void Quit()
		{
			quitRequested = true;
			Engine.Events.Add("quit");
		}

		public static void OpenURL(string url)
		{
			Engine.Events.Add("url " + url);
		}

		internal static void Reset()
		{
			platform = RuntimePlatform.WindowsPlayer;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			targetFrameRate = -1;
			quitRequested = false;
		}
	}

	public static class iPhoneKeyboard
	{
		public static bool autorotateToPortrait = true;
		public static bool autorotateToPortraitUpsideDown = true;
		public static bool autorotateToLandscapeLeft = true;
		public static bool autorotateToLandscapeRight = true;

		internal static void Reset()
		{
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
		}
	}

	// Kept in memory and, once the host names a file, written there as "key=value" lines on every change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static string file;

		// Naming a file loads it, if it exists, in place of what was in memory.
		public static string FilePath {
			get { return file; }
			set {
				file = value;
				ints.Clear();
				if (file == null || !File.Exists(file)) return;
				foreach (string line in File.ReadAllLines(file)) {
					int eq = line.LastIndexOf('=');
					int v;
					if (eq > 0 && int.TryParse(line.Substring(eq + 1), out v)) ints[line.Substring(0, eq)] = v;
				}
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			ints.Clear();
			Save();
		}

		static void Save()
		{
			if (file != null) File.WriteAllLines(file, ints.Select(kv => kv.Key + "=" + kv.Value));
		}

		internal static void Reset()
		{
			file = null;
			ints.Clear();
		}
	}

	public static class Resources
	{
		// Root folder of the Resources/ files.
		public static string Folder;
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		// Loaded files stay the same object while anything holds them.
		static readonly Dictionary<string, WeakReference<Object>> loaded = new Dictionary<string, WeakReference<Object>>();

		// The whole tree becomes an asset: out of the scene until Instantiate copies it in.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefabs[path] = prefab;
			MarkAsset(prefab.transform);
		}

		static void MarkAsset(Transform t)
		{
			t.go.isAsset = true;
			foreach (Transform child in t.children) MarkAsset(child);
		}

		// A registered prefab, else the file of that path (any extension) under Folder: an image
		// gives a Texture2D, a sound an AudioClip, both named by the path; else null.
		public static Object Load(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab)) return prefab;
			WeakReference<Object> weak;
			Object asset;
			if (loaded.TryGetValue(path, out weak) && weak.TryGetTarget(out asset)) return asset;
			if (Folder == null) return null;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f, StringComparer.Ordinal)) {
				if (Path.GetFileNameWithoutExtension(f) != Path.GetFileName(path)) continue;
				string ext = Path.GetExtension(f).ToLowerInvariant();
				if (ext == ".png" || ext == ".jpg") asset = new Texture2D(path);
				else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") asset = new AudioClip(path);
				else continue;
				loaded[path] = new WeakReference<Object>(asset);
				return asset;
			}
			return null;
		}

		// Loaded files that nothing holds any more are let go.
		public static void UnloadUnusedAssets()
		{
			GC.Collect();
			Object asset;
			foreach (string path in loaded.Keys.ToList())
				if (!loaded[path].TryGetTarget(out asset)) loaded.Remove(path);
		}

		internal static void Reset()
		{
			prefabs.Clear();
			loaded.Clear();
		}
	}
}
