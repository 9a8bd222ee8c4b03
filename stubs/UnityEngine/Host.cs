// The host side of the engine stand-in: what the Unity player itself does around the scripts.
// It keeps the objects, runs frames (Start, FixedUpdate, Update, coroutines, LateUpdate, camera
// renders, end of frame, pending destroys, scene loads), holds the scene table and the prefab
// placeholders that the example registers, and prints what the player shows.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<GameObject> deferred = new List<GameObject>();
		internal static int suspended;
		internal static int frameCount;
		internal static Phase phase = Phase.Idle;
		static int serial;

		static readonly List<string> sceneNames = new List<string>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();
		internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static GameObject assetRoot;

		/// <summary>Where everything the player shows is written.</summary>
		public static TextWriter Out { get; set; } = Console.Out;

		public static bool QuitRequested { get; internal set; }

		public static string LoadedScene { get; private set; } = string.Empty;

		public static void Print(string line)
		{
			Out.WriteLine(line);
		}

		internal static void Register(GameObject go)
		{
			go.serial = ++serial;
			gameObjects.Add(go);
		}

		internal static void LogException(Exception e, Component source, string method)
		{
			string where = source is null ? method : source.GetType().Name + "." + method;
			string line = "error: " + e.GetType().Name + " in " + where + ": " + e.Message;
			string trace = e.StackTrace;
			if (!string.IsNullOrEmpty(trace))
				line += " [" + trace.Split('\n')[0].Trim() + "]";
			Print(line);
		}

		/// <summary>The inactive, never destroyed root that prefab placeholders live under.</summary>
		public static GameObject AssetRoot
		{
			get
			{
				if (!assetRoot)
				{
					assetRoot = new GameObject("Assets");
					assetRoot.SetActive(false);
					assetRoot.keepOnLoad = true;
				}
				return assetRoot;
			}
		}

		/// <summary>Adds a scene in build order.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			if (!sceneBuilders.ContainsKey(name))
				sceneNames.Add(name);
			sceneBuilders[name] = builder;
		}

		public static IList<string> SceneNames { get { return sceneNames.AsReadOnly(); } }

		/// <summary>What Resources.Load returns for this path (after the text assets).</summary>
		public static void RegisterPrefab(string path, Object prefab)
		{
			GameObject go = prefab as GameObject;
			if (!(go is null) && go.transform.parent is null)
				go.transform.parent = AssetRoot.transform;
			prefabs[path] = prefab;
		}

		/// <summary>Runs the builder with activation held back, then wakes what it made, all wired,
		/// as Unity does when it loads a scene.</summary>
		public static void Build(Action builder)
		{
			suspended++;
			try
			{
				builder();
			}
			finally
			{
				suspended--;
			}
			if (suspended == 0)
			{
				GameObject[] made = deferred.ToArray();
				deferred.Clear();
				foreach (GameObject go in made)
					if (!go.destroyed)
						Lifecycle.Refresh(go);
			}
		}

		internal static string SceneName(int index)
		{
			return index >= 0 && index < sceneNames.Count ? sceneNames[index] : null;
		}

		internal static AsyncOperation QueueLoad(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			if (name == null || !sceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				op.isDone = true;
				return op;
			}
			pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
			pendingOperations.Add(op);
			return op;
		}

		/// <summary>Loads the scenes asked for; the player calls this at the end of each frame.</summary>
		public static void ProcessLoads()
		{
			while (pendingLoads.Count > 0)
			{
				KeyValuePair<string, bool> load = pendingLoads[0];
				AsyncOperation op = pendingOperations[0];
				pendingLoads.RemoveAt(0);
				pendingOperations.RemoveAt(0);
				if (!load.Value)
				{
					Lifecycle.DestroyGameObjects(gameObjects.FindAll(go => go.transform.parent is null && !go.keepOnLoad));
					Time.timeSinceLevelLoad = 0f;
					LoadedScene = load.Key;
				}
				Print("scene: " + load.Key);
				Build(sceneBuilders[load.Key]);
				op.isDone = true;
			}
		}

		/// <summary>Runs one frame of 1/30 s (times Time.timeScale).</summary>
		public static void Frame()
		{
			if (QuitRequested)
				return;
			frameCount++;
			Time.Advance();
			Input.BeginFrame();
			Lifecycle.RunStarts();
			if (Time.timeScale > 0f)
			{
				phase = Phase.Fixed;
				Lifecycle.RunPhase("FixedUpdate");
				Coroutines.Resume(Phase.Fixed);
			}
			phase = Phase.Update;
			Lifecycle.RunStarts();
			Lifecycle.RunPhase("Update");
			phase = Phase.Coroutines;
			Coroutines.Resume(Phase.Coroutines);
			phase = Phase.Late;
			Lifecycle.RunPhase("LateUpdate");
			Render();
			phase = Phase.EndOfFrame;
			Coroutines.Resume(Phase.EndOfFrame);
			FlushDestroys();
			ProcessLoads();
			phase = Phase.Idle;
			Input.EndFrame();
		}

		/// <summary>Each active, enabled camera renders: OnPreCull, then OnPostRender, to its object.</summary>
		static void Render()
		{
			foreach (GameObject go in ActiveObjects())
			{
				Camera camera = go.GetComponent<Camera>();
				if (camera && camera.enabled)
					camera.Render();
			}
		}

		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object obj in batch)
					if (!obj.destroyed)
						Lifecycle.DestroyNow(obj);
			}
		}

		/// <summary>Frames for that many seconds of player time (30 a second).</summary>
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++)
				Frame();
		}

		/// <summary>Active game objects, roots in creation order, each followed by its children.</summary>
		public static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject go in gameObjects.ToArray())
				if (go.transform.parent is null)
					foreach (GameObject o in Walk(go.transform))
						yield return o;
		}

		static IEnumerable<GameObject> Walk(Transform t)
		{
			if (t.gameObject.destroyed || !t.gameObject.activeInHierarchy)
				yield break;
			yield return t.gameObject;
			foreach (Transform child in t.children.ToArray())
				foreach (GameObject o in Walk(child))
					yield return o;
		}

		/// <summary>Called when the player ends: the saved preferences are written out.</summary>
		public static void Shutdown()
		{
			PlayerPrefs.Save();
		}
	}
}
