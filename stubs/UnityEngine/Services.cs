// Stand-in for Unity's services: Time, Application, PlayerPrefs, Resources, WWW, coroutine yields,
// Input, TouchScreenKeyboard, Handheld, Screen, SystemInfo and Debug. What a device or the screen
// would show goes to Engine.log. Written from the game's calls, not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int yieldFrame;
		internal float resumeTime;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public enum SystemLanguage { English, Chinese }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always English here, whereas Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		/// <summary>The setting PERSISTENT_DATA_PATH, else the folder PlayerData under the working directory.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PlayerData");
				Directory.CreateDirectory(path);
				return Path.GetFullPath(path);
			}
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.LoadLevelAtEndOfFrame(name, operation);
			return operation;
		}

		public static void OpenURL(string url) { Engine.log.WriteLine("[OpenURL] " + url); }

		public static void Quit()
		{
			Engine.log.WriteLine("[Quit]");
			Engine.quitRequested = true;
		}
	}

	/// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values()
		{
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			if (file != loadedFrom)
			{
				values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				loadedFrom = file;
			}
			return values;
		}

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, object value)
		{
			Values()[key] = JsonSerializer.SerializeToElement(value);
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(values));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement e;
			return Values().TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement e;
			return Values().TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Resources
	{
		/// <summary>A prefab that the host registered, or a PNG under Resources/ beside the build; else null.</summary>
		public static Object Load(string path)
		{
			GameObject prefab = Engine.Prefab(path);
			if (prefab != null) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file)) return null;
			Texture2D texture = new Texture2D(2, 2) { name = Path.GetFileName(path) };
			texture.LoadImage(File.ReadAllBytes(file));
			return texture;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return type.IsInstanceOfType(o) ? o : null;
		}
	}

	public class AssetBundle : Object
	{
		internal byte[] bytes;
	}

	/// <summary>
	/// A web request, complete before the waiting coroutine resumes. The setting WWW_HOST (e.g.
	/// http://127.0.0.1:8731) replaces the scheme and host of every http/https URL.
	/// </summary>
	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string text { get { return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes); } }

		/// <summary>
		/// The request runs to its end inside the constructor and blocks the caller, whereas
		/// Unity's WWW downloads in the background and isDone starts false.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://"))
				{
					bytes = File.ReadAllBytes(url.Substring("file://".Length));
					return;
				}
				using (HttpResponseMessage response = client.GetAsync(Redirect(url)).GetAwaiter().GetResult())
				{
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public static string EscapeURL(string s)
		{
			return System.Net.WebUtility.UrlEncode(s);
		}

		static string Redirect(string url)
		{
			string host = Environment.GetEnvironmentVariable("WWW_HOST");
			Uri uri = new Uri(url);
			if (string.IsNullOrEmpty(host) || (uri.Scheme != "http" && uri.Scheme != "https")) return url;
			return host.TrimEnd('/') + uri.PathAndQuery;
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath) };
				if (bytes != null) t.LoadImage(bytes);
				return t;
			}
		}

		/// <summary>
		/// The bundle only keeps the downloaded bytes and a name, and nothing inside it is loaded,
		/// unlike Unity's assetBundle.
		/// </summary>
		public AssetBundle assetBundle { get { return new AssetBundle { name = Path.GetFileNameWithoutExtension(url), bytes = bytes }; } }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
	}

	public enum TouchScreenKeyboardType { Default, URL }

	/// <summary>The host finishes the last opened keyboard with Engine.Type.</summary>
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard last;
		public string text;
		public bool done;

		/// <summary>
		/// The type, autocorrection and multiline arguments are ignored and no keyboard appears,
		/// unlike Unity's on-screen keyboard.
		/// </summary>
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type, bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			Engine.log.WriteLine("[Keyboard] opened" + (secure ? " (secure)" : string.Empty));
			return last = new TouchScreenKeyboard { text = text };
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.log.WriteLine("[Vibrate]"); }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static int sleepTimeout;
		/// <summary>
		/// fullscreen is ignored, and only the reported size changes.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log.WriteLine(message); }
		public static void LogWarning(object message) { Engine.log.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Engine.log.WriteLine("Error: " + message); }
	}
}
