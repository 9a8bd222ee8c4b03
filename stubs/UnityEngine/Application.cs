// Stand-in for Unity's Application, Time, Debug, Screen, SystemInfo, Resources and TextAsset.
// Settings come from the environment: GAME_DATA (the data folder), GAME_PLATFORM (a
// RuntimePlatform name, Android when unset), GAME_MEMORY (the memory size, 2048 MB when unset).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		static string dataFolder;

		public static RuntimePlatform platform
		{
			get
			{
				string name = Environment.GetEnvironmentVariable("GAME_PLATFORM");
				RuntimePlatform p;
				return !string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out p) ? p : RuntimePlatform.Android;
			}
		}

		/// <summary>
		/// Always false in this stub, while Unity gives true when running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static int targetFrameRate { get; set; } = -1;

		/// <summary>The GAME_DATA folder (a folder under the system's temp folder when unset).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					string folder = Environment.GetEnvironmentVariable("GAME_DATA");
					if (string.IsNullOrEmpty(folder))
						folder = Path.Combine(Path.GetTempPath(), "game-data");
					dataFolder = Path.GetFullPath(folder);
					// The first read also creates data/screenshots under the data folder, which
					// Unity's persistentDataPath does not do.
					Directory.CreateDirectory(Path.Combine(dataFolder, "data", "screenshots"));
				}
				return dataFolder;
			}
		}

		/// <summary>
		/// In this stub this is a subfolder of persistentDataPath, while in Unity dataPath is the
		/// game's own data folder, apart from persistentDataPath.
		/// </summary>
		public static string dataPath { get { return Path.Combine(persistentDataPath, "data"); } }

		public static string loadedLevelName { get { return Host.LoadedScene; } }

		public static void LoadLevel(int index)
		{
			Host.QueueLoad(Host.SceneName(index), false);
		}

		public static void LoadLevel(string name)
		{
			Host.QueueLoad(name, false);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Host.QueueLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Host.QueueLoad(name, true);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Host.QueueLoad(name, true);
		}

		public static void OpenURL(string url)
		{
			Host.Print("open: " + url);
		}

		public static void Quit()
		{
			// This only prints once and raises the quit flag, while Unity shuts the player down.
			if (!Host.QuitRequested)
				Host.Print("quit");
			Host.QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return Host.FrameTime; } }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get { return Host.frameCount; } }
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// In this stub this is read-only and is the frame time times timeScale, while Unity's
		/// fixedDeltaTime is a settable interval of its own.
		/// </summary>
		public static float fixedDeltaTime { get { return Host.FrameTime * timeScale; } }

		internal static void Advance()
		{
			deltaTime = Host.FrameTime * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += Host.FrameTime;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Print(message == null ? "Null" : message.ToString());
		}

		public static void LogWarning(object message)
		{
			Host.Print("warning: " + message);
		}

		public static void LogError(object message)
		{
			Host.Print("error: " + message);
		}

		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1280 by 720 in this stub, while Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SystemInfo
	{
		public static string operatingSystem
		{
			get { return Application.platform == RuntimePlatform.IPhonePlayer ? "iPhone OS 7.1" : "Android OS 4.4.2 / API-19"; }
		}

		/// <summary>In megabytes: GAME_MEMORY, 2048 when unset.</summary>
		public static int systemMemorySize { get; set; } = int.TryParse(Environment.GetEnvironmentVariable("GAME_MEMORY"), out int megabytes) ? megabytes : 2048;
	}

	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset(string text)
		{
			content = text;
		}

		public string text { get { return content; } }

		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
	}

	public static class Resources
	{
		/// <summary>A text asset from the Resources folder beside the binaries, else a prefab
		/// placeholder registered under that path, else null.</summary>
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
					if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
						return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			Object prefab;
			return Host.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}
}
