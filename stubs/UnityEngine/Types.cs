// Stand-in for the Unity engine's scripting API: values, assets, PlayerPrefs, Resources, Debug,
// Application, Animator, audio, particles, WWW and the Android bridge. Only the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float x, float y, float z)
		{
			float h = (float)Math.PI / 360f;
			Quaternion qx = new Quaternion((float)Math.Sin(x * h), 0, 0, (float)Math.Cos(x * h));
			Quaternion qy = new Quaternion(0, (float)Math.Sin(y * h), 0, (float)Math.Cos(y * h));
			Quaternion qz = new Quaternion(0, 0, (float)Math.Sin(z * h), (float)Math.Cos(z * h));
			return qy * qx * qz;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			// An all-zero left operand counts as identity in this stub; Unity multiplies it as it
			// is, so the product is all zeros.
			if (a.x == 0 && a.y == 0 && a.z == 0 && a.w == 0) a = identity;
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
	}

	public static class Application
	{
		/// <summary>The address last given to OpenURL: there is no browser here.</summary>
		public static string lastOpenedURL;

		public static string persistentDataPath
		{
			get
			{
				return Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");
			}
		}

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath; a key keeps the type it was set with.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return values;
				foreach (string line in File.ReadAllLines(FilePath))
				{
					string[] p = line.Split('\t');
					string value = Uri.UnescapeDataString(p[2]);
					values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(value) : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		/// <summary>
		/// Only this call writes the file in the stub; Unity also writes preferences to disk when
		/// the application quits.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
				+ Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Reads the size from a PNG's header; there are no pixels to keep.</summary>
		internal bool ReadPng(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture.name };
		}
	}

	/// <summary>Reads the Resources folder beside the build output.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] extensions = { ".png", ".jpg", ".txt", ".xml", ".bytes", ".wav", ".ogg", ".mp3" };

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load<Object>(path); }

		public static T Load<T>(string path) where T : Object
		{
			string file = extensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
			return file == null ? null : Asset(file, typeof(T)) as T;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new[] { Load<T>(path) }.Where(a => a != null).ToArray();
			return Directory.GetFiles(dir).Where(f => extensions.Contains(Path.GetExtension(f))).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Asset(f, typeof(T)) as T).Where(a => a != null).ToArray();
		}

		static Object Asset(string file, Type type)
		{
			string ext = Path.GetExtension(file);
			bool image = ext == ".png" || ext == ".jpg";
			string key = file + "|" + (image && type == typeof(Sprite));
			if (cache.TryGetValue(key, out Object cached)) return cached;
			Object asset;
			string name = Path.GetFileNameWithoutExtension(file);
			if (image)
			{
				Texture2D tex = new Texture2D(0, 0) { name = name };
				// A JPEG fails the PNG check, so its texture keeps a size of 0 by 0; Unity decodes
				// both formats.
				tex.ReadPng(File.ReadAllBytes(file));
				asset = type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
			}
			else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3") asset = new AudioClip { name = name };
			else asset = new TextAsset { name = name, text = File.ReadAllText(file) };
			return cache[key] = asset;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return name == state; }
	}

	/// <summary>Keeps its parameters; there are no clips, the host fires their animation events.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public string currentState = "";

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public bool HasParameter(string name) { return parameters.ContainsKey(name); }
		/// <summary>
		/// layerIndex is ignored in this stub, and every layer reports currentState; Unity gives
		/// each layer its own state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = currentState }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (!enabled || !gameObject.activeInHierarchy) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			isPlaying = true;
		}
		public void Stop() { isPlaying = false; }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	/// <summary>A real HTTP GET, made at once; the host games.example is the address in GAMES_EXAMPLE_HOST.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string text { get; private set; } = "";
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		/// <summary>
		/// The request finishes inside the constructor, so isDone is always true here; Unity's WWW
		/// runs asynchronously and is false until the download ends.
		/// </summary>
		public bool isDone { get { return true; } }

		public WWW(string url)
		{
			UriBuilder uri = new UriBuilder(url);
			if (uri.Host == "games.example")
			{
				string host = Environment.GetEnvironmentVariable("GAMES_EXAMPLE_HOST");
				if (host == null) { error = "GAMES_EXAMPLE_HOST is not set"; return; }
				uri = new UriBuilder("http://" + host + uri.Path);
			}
			try
			{
				HttpResponseMessage response = client.GetAsync(uri.Uri).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				text = System.Text.Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = e.GetBaseException().Message; }
		}

		public void LoadImageIntoTexture(Texture2D texture) { texture.ReadPng(bytes); }
		public void Dispose() { }
	}

	/// <summary>Stands in for the Android device: a call is reported on standard error and kept in calls.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly List<string> calls = new List<string>();
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			string call = className + "." + methodName + "(" + string.Join(", ", args) + ")";
			calls.Add(call);
			Debug.Log("Android: " + call);
		}

		public T GetStatic<T>(string fieldName)
		{
			// Any field type but AndroidJavaObject gives default(T) in this stub; Unity reads the
			// Java static field.
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default(T);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
