// Stand-in for the Unity engine's values and services that src/ calls: vectors, colours, curves,
// random numbers, the log, saved settings, resources, remote settings, web requests and scenes.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>The value at a time, straight between the keys and flat outside them.</summary>
		public float Evaluate(float time)
		{
			if (time <= keys[0].time) return keys[0].value;
			// Unity instead interpolates with each key's tangents, so values between keys can
			// differ from this straight line.
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
		/// <summary>
		/// The result never reaches max here, while Unity's float Range can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		/// <summary>
		/// Values live only in memory for the process, where Unity writes them to storage that
		/// outlasts the run.
		/// </summary>
		static T Get<T>(string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Resources
	{
		/// <summary>What the host registered under each path.</summary>
		public static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static T Load<T>(string path) where T : Object { Object o; return loaded.TryGetValue(path, out o) ? o as T : null; }
	}

	public static class RemoteSettings
	{
		/// <summary>What the host set.</summary>
		public static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key) { int v; return values.TryGetValue(key, out v) ? v : 0; }
	}

	public static class Application
	{
		public static string identifier = "com.example.ringspin";
		public static void OpenURL(string url) { Debug.Log("Open URL " + url); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>A form POST, done when made; a coroutine that yields it goes on at the next frame.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		static WWW() { client.DefaultRequestHeaders.ConnectionClose = true; }
		public readonly string text = "", error;

		public WWW(string url, WWWForm form)
		{
			try
			{
				// Unity's WWW returns at once and loads in the background; here the caller blocks
				// until the reply is read.
				HttpResponseMessage reply = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				if (reply.IsSuccessStatusCode) text = reply.Content.ReadAsStringAsync().Result;
				else error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The host builds the named scene here.</summary>
		public static Action<string> sceneLoaded;

		public static void LoadScene(string sceneName)
		{
			// Both steps happen within this call, while Unity finishes a LoadScene in the next
			// frame.
			foreach (GameObject go in Engine.Roots()) if (!go.kept && !go.destroyed) go.Kill();
			if (sceneLoaded != null) sceneLoaded(sceneName);
		}
	}
}
