// Plain stand-in for the Unity engine, which can't be had here: only what the video poker scripts
// call, plus the host's part (making objects, starting behaviours, running the Invokes that are due
// and writing the active objects' texts and images as text in place of the renderer). Not Unity.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		public string name;
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Calls the named method of this behaviour once the given seconds have passed.
		/// </summary>
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new KeyValuePair<float, System.Action>(Host.time + time, () => Host.Call(this, methodName)));
		}
	}

	public class GameObject : Object
	{
		public string tag;
		public bool activeSelf;
		public Transform transform;
		List<Component> components = new List<Component>();

		public GameObject(string name, string tag = "Untagged", bool active = true)
		{
			this.name = name;
			this.tag = tag;
			activeSelf = active;
			transform = AddComponent(new Transform());
			Host.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>(T component) where T : Component
		{
			component.gameObject = this;
			component.name = name;
			components.Add(component);
			return component;
		}

		/// <summary>
		/// First active object with the tag, as in Unity.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Transform : Component
	{
		public Transform parent;
		List<Transform> children = new List<Transform>();

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform newParent)
		{
			parent = newParent;
			newParent.children.Add(this);
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		public void Play()
		{
			System.Console.WriteLine("sound: " + name);
		}
	}

	public static class Application
	{
		public static void Quit()
		{
			Host.quit = true;
		}
	}

	public static class Mathf
	{
		public static int Abs(int value)
		{
			return System.Math.Abs(value);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>
		/// A number from min up to max, max excluded.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	/// <summary>
	/// Art under the Resources folder beside the program, named by its path without extension.
	/// </summary>
	public static class Resources
	{
		static string folder = Path.Combine(System.AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object, new()
		{
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new T { name = Path.GetFileNameWithoutExtension(file) };
		}

		public static T[] LoadAll<T>(string path) where T : Object, new()
		{
			string dir = Path.Combine(folder, path);
			if (!Directory.Exists(dir))
				return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, System.StringComparer.Ordinal).Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}

	/// <summary>
	/// Keys and numbers kept in a plain file, one "key=value" a line: in the file that the setting
	/// PLAYERPREFS_FILE names, else in the user's application data.
	/// </summary>
	public static class PlayerPrefs
	{
		static string File
		{
			get
			{
				return System.Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "VideoPoker", "PlayerPrefs.txt");
			}
		}

		static Dictionary<string, int> Read()
		{
			if (!System.IO.File.Exists(File))
				return new Dictionary<string, int>();
			return System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
		}

		static void Write(Dictionary<string, int> prefs)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File)));
			System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			Write(prefs);
		}

		public static void DeleteKey(string key)
		{
			Dictionary<string, int> prefs = Read();
			prefs.Remove(key);
			Write(prefs);
		}

		public static void DeleteAll()
		{
			Write(new Dictionary<string, int>());
		}
	}

	/// <summary>
	/// The host's part: what Unity's player does with a scene.
	/// </summary>
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<KeyValuePair<float, System.Action>> invokes = new List<KeyValuePair<float, System.Action>>();
		internal static float time;

		/// <summary>
		/// Set once Application.Quit is called.
		/// </summary>
		public static bool quit;

		/// <summary>
		/// True while an Invoke waits for its time.
		/// </summary>
		public static bool pending { get { return invokes.Count > 0; } }

		/// <summary>
		/// Drops the objects of an earlier scene.
		/// </summary>
		public static void Clear()
		{
			objects.Clear();
			invokes.Clear();
			time = 0;
			quit = false;
		}

		internal static void Call(object target, string methodName)
		{
			MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(target, null);
		}

		/// <summary>
		/// Calls Start on every behaviour, in the order the objects were made.
		/// </summary>
		public static void StartAll()
		{
			foreach (GameObject obj in objects.ToList())
				foreach (MonoBehaviour behaviour in obj.GetComponents<MonoBehaviour>())
					Call(behaviour, "Start");
		}

		/// <summary>
		/// Lets the seconds pass, running the Invokes that fall due.
		/// </summary>
		public static void Advance(float seconds)
		{
			time += seconds;
			foreach (var due in invokes.Where(i => i.Key <= time).ToList())
			{
				invokes.Remove(due);
				due.Value();
			}
		}

		/// <summary>
		/// The active objects under root, one a line: name, then its text or [image].
		/// </summary>
		public static string Render(GameObject root)
		{
			StringBuilder screen = new StringBuilder();
			Draw(root.transform, "", screen);
			return screen.ToString();
		}

		static void Draw(Transform node, string indent, StringBuilder screen)
		{
			GameObject obj = node.gameObject;
			if (!obj.activeSelf)
				return;
			UI.Text text = obj.GetComponent<UI.Text>();
			UI.Image image = obj.GetComponent<UI.Image>();
			screen.Append(indent + obj.name);
			if (text != null)
				screen.Append(": " + text.text.Replace("\n", " "));
			if (image != null)
				screen.Append(" [" + (image.sprite == null ? "" : image.sprite.name) + "]");
			screen.AppendLine();
			for (int i = 0; i < node.childCount; i++)
				Draw(node.GetChild(i), indent + "  ", screen);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Sprite sprite;
	}
}
