// Stand-in for Unity's runtime services: Time, Input, Debug, Application, PlayerPrefs (kept in a file), Resources
// (text files in Resources/ beside the program) and SceneManager. The host sets what the device would (pointer,
// keys, platform, network) through Engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static bool down, up, held;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 can read as pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log.WriteLine(message); }
		public static void LogError(object message) { Engine.Log.WriteLine("Error: " + message); }
		/// <summary>
		/// Does nothing here; in the Unity editor Break pauses play.
		/// </summary>
		public static void Break() { }
		public static void DebugBreak() { }
	}

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static NetworkReachability internetReachability { get { return Engine.Reachability; } }
		public static string bundleIdentifier { get { return "jp.co.pririmex.subaru2cn"; } }
		/// <summary>
		/// Only prints the address here; Unity hands it to the device to open.
		/// </summary>
		public static void OpenURL(string url) { Engine.Out.WriteLine("open " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
		public static AsyncOperation LoadLevelAsync(int index)
		{
			Engine.RequestScene(index);
			return new AsyncOperation();
		}
	}

	/// <summary>Values kept in a file (the host chooses it), so a later run loads what an earlier one saved.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;
		static bool dirty;

		/// <summary>Not a Unity member: where the values live; loads what the file holds.</summary>
		public static void Open(string path)
		{
			file = path;
			values.Clear();
			dirty = false;
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] part = line.Split('\t');
				if (part.Length != 3) continue;
				string key = Unescape(part[1]);
				if (part[0] == "i") values[key] = int.Parse(part[2], CultureInfo.InvariantCulture);
				else if (part[0] == "f") values[key] = float.Parse(part[2], CultureInfo.InvariantCulture);
				else values[key] = Unescape(part[2]);
			}
		}
		/// <summary>Not a Unity member: writes the values when they changed (the engine does it each frame).</summary>
		public static void Flush()
		{
			if (!dirty || file == null) return;
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is string s ? Escape(s) : ((IFormattable)pair.Value).ToString(null, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(value).Append('\n');
			}
			File.WriteAllText(file, text.ToString());
			dirty = false;
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		static void Set(string key, object value) { values[key] = value; dirty = true; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
		public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
	}

	public sealed class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>A text asset of Assets/Resources, as the build copies it beside the program; null when there is none.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			// Only text assets are found here and other types give null, where Unity loads any
			// asset type.
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
	}
	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.ActiveScene }; }
	}
}

namespace UnityEngine.Analytics
{
	// The game imports this namespace (GakiCommon.cs) and uses nothing from it.
	internal static class Placeholder { }
}
