// Engine stand-in: plain values and static services of the Unity engine (math, time, input,
// log, random, application, screen, saved data, resources, scenes, network).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Supplies the value types and static services the game reads, mostly with fixed answers
	/// (Android, a 1080 by 1920 screen, a debug build), with randomness, input, scenes and saved
	/// data routed through Engine.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp01(t); return a + (b - a) * t; }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
		public static bool operator ==(Quaternion a, Quaternion b) { return a.x == b.x && a.y == b.y && a.z == b.z && a.w == b.w; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
		public override bool Equals(object o) { return o is Quaternion q && q == this; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ w.GetHashCode(); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Max(float a, float b) { return Math.Max(a, b); }
		public static int Max(int a, int b) { return Math.Max(a, b); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Clamp01(float v) { return v < 0 ? 0 : v > 1 ? 1 : v; }
		/// <summary>The smallest power of two at or above value; 0 for 0 and below, as Unity gives.</summary>
		public static int NextPowerOfTwo(int value)
		{
			if (value <= 0) return 0;
			int p = 1;
			while (p < value) p <<= 1;
			return p;
		}
	}

	public static class Random
	{
		public static int Range(int min, int max) { return max <= min ? min : Engine.random.Next(min, max); }
		/// <summary>
		/// max is never returned, since NextDouble is below 1, while Unity's float Range includes
		/// max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)Engine.random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public enum KeyCode { None, Escape, A, L, K }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.down.Contains(key); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, Korean, Japanese, Chinese, German, French, Spanish, Unknown }
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

	public static class Application
	{
		public static string bundleIdentifier = "com.example.smash";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// Languages other than the six listed become English, where Unity returns the matching
		/// value or Unknown.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "ko": return SystemLanguage.Korean;
					case "ja": return SystemLanguage.Japanese;
					case "zh": return SystemLanguage.Chinese;
					case "de": return SystemLanguage.German;
					case "fr": return SystemLanguage.French;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.English;
				}
			}
		}
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		/// <summary>Loads the scene at the end of this frame, as Unity does.</summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
	}

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	/// <summary>Saved data kept in one JSON file (Engine.PrefsPath), written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		internal static void Load()
		{
			values = File.Exists(Engine.PrefsPath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Engine.PrefsPath))
				: new Dictionary<string, string>();
		}
		static string Get(string key, string type) { return values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(2) : null; }
		/// <summary>
		/// Every change writes the file at once; Unity writes on Save or on quit.
		/// </summary>
		static void Set(string key, string type, string value) { values[key] = type + value; Save(); }
		public static string GetString(string key, string def = "") { return Get(key, "s:") ?? def; }
		public static void SetString(string key, string value) { Set(key, "s:", value); }
		public static int GetInt(string key, int def = 0) { string v = Get(key, "i:"); return v == null ? def : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, "i:", value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key, float def = 0) { string v = Get(key, "f:"); return v == null ? def : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, "f:", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); Save(); }
		public static void DeleteAll() { values.Clear(); Save(); }
		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(Engine.PrefsPath));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Engine.PrefsPath, JsonSerializer.Serialize(values));
		}
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		static Object Load(string path, Type type)
		{
			// A sprite is made for any path, even one with no asset, where Unity returns null.
			if (type == typeof(Sprite)) return new Sprite { name = path };
			if (type == typeof(RuntimeAnimatorController)) return AnimatorData.Find(path);
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			if (type != typeof(Object) && type != typeof(TextAsset)) return null;
			string dir = Path.Combine(Engine.ResourcesPath, Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	/// <summary>A real HTTP GET through System.Net.Http (the standard proxy settings apply).</summary>
	public class WWW
	{
		readonly Task<string> task;
		string errorValue, textValue;
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			// The request is always a GET and postData is ignored, whereas Unity's WWW sends a
			// POST when postData is given.
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
			if (headers != null) foreach (KeyValuePair<string, string> h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
			task = Task.Run(async () =>
			{
				using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
				HttpResponseMessage response = await client.SendAsync(request);
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsStringAsync();
			});
		}
		internal void Wait()
		{
			try { textValue = task.Result; }
			catch (AggregateException e) { errorValue = e.InnerException.Message; }
		}
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Reading error or text blocks until the request ends, while Unity returns at once, before
		/// the download is done.
		/// </summary>
		public string error { get { Wait(); return errorValue; } }
		public string text { get { Wait(); return textValue ?? ""; } }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}

	public static class GL { public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { } }
	public enum TextAnchor { UpperLeft, UpperCenter, MiddleCenter }
	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}
	public static class GUI
	{
		/// <summary>The text last drawn by Label, for the host to show.</summary>
		public static string lastLabel;
		/// <summary>
		/// Nothing is drawn; only the text is kept.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { lastLabel = text; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			AsyncOperation op = new AsyncOperation { scene = sceneBuildIndex };
			Engine.loads.Add(op);
			return op;
		}
	}
}
