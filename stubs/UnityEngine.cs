// Stand-in for the Unity engine, which can't be had here: just the members that the game's scripts
// call, plus the few with which the example and the tests play the engine's part. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		// Immediate, where Unity waits for the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
				foreach (var component in go.components.ToArray()) Destroy(component);
				go.transform.SetParent(null);
				go.scene.objects.Remove(go);
			}
			else if (obj is Component component)
			{
				// OnDisable runs here, but OnDestroy never does in this stub, unlike Unity.
				if (component is Behaviour behaviour) behaviour.enabled = false;
				component.gameObject.components.Remove(component);
			}
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal readonly Scene scene = SceneManager.activeScene;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			scene.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		// Runs Awake, then OnEnable, as Unity does.
		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this, name = name };
			components.Add(component);
			// Start is never run here; Unity runs it before the first Update, so callers must send
			// Start themselves.
			component.Call("Awake");
			component.Call("OnEnable");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() =>
			components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		/// <summary>
		/// A method that no component has is skipped silently here, while Unity's default
		/// RequireReceiver logs an error.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (var component in components.ToArray()) component.Call(methodName);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		internal void Call(string methodName) =>
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 position;

		public void SetParent(Transform newParent)
		{
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Call(value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		// Width over height of the screen.
		public float aspect = 16f / 9f;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up => new Vector3(0f, 1f, 0f);
		public static Vector3 forward => new Vector3(0f, 0f, 1f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		// Two decimals at most, and + 0f prints a negative zero as 0.
		public override string ToString() => FormattableString.Invariant($"({x + 0f:0.##}, {y + 0f:0.##}, {z + 0f:0.##})");
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeFieldAttribute : Attribute { }

	// Keeps its keys in memory; Save writes them all to one file in the temporary folder, which the next run reads back.
	public static class PlayerPrefs
	{
		private static readonly string s_path = Path.Combine(Path.GetTempPath(), "unity-stand-in-playerprefs.txt");
		private static readonly Dictionary<string, object> s_keys = Load();

		private static Dictionary<string, object> Load()
		{
			var keys = new Dictionary<string, object>();
			if (!File.Exists(s_path)) return keys;
			foreach (var line in File.ReadAllLines(s_path))
			{
				var parts = line.Split('\t');
				var key = Uri.UnescapeDataString(parts[1]);
				var value = Uri.UnescapeDataString(parts[2]);
				keys[key] = parts[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
					: parts[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
			}
			return keys;
		}

		public static void Save() => File.WriteAllLines(s_path, s_keys.Select(pair =>
			(pair.Value is int ? "int" : pair.Value is float ? "float" : "string") + "\t" + Uri.EscapeDataString(pair.Key) + "\t"
			+ Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture))));

		private static T Get<T>(string key, T defaultValue) => s_keys.TryGetValue(key, out var value) && value is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => s_keys[key] = value;
		public static void SetFloat(string key, float value) => s_keys[key] = value;
		public static void SetString(string key, string value) => s_keys[key] = value;
		public static bool HasKey(string key) => s_keys.ContainsKey(key);
		public static void DeleteKey(string key) => s_keys.Remove(key);
		public static void DeleteAll() => s_keys.Clear();
	}
}

namespace UnityEngine.SceneManagement
{
	public class Scene
	{
		internal readonly List<GameObject> objects = new List<GameObject>();
		public string name { get; internal set; }
		public bool isLoaded { get; internal set; }

		public void GetRootGameObjects(List<GameObject> rootGameObjects) =>
			rootGameObjects.AddRange(objects.Where(o => o.transform.parent == null));
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		// The first scene is loaded from the start; new GameObjects go into the active scene.
		private static readonly List<Scene> s_scenes = new List<Scene> { new Scene { name = "Boot", isLoaded = true } };
		internal static Scene activeScene = s_scenes[0];

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		// Stands in for a scene file: the scene becomes the active one, so the objects built next are
		// its content, until LoadScene loads it.
		public static Scene CreateScene(string sceneName)
		{
			activeScene = new Scene { name = sceneName };
			s_scenes.Add(activeScene);
			return activeScene;
		}

		public static void LoadScene(string sceneName)
		{
			// An unknown name throws here, where Unity logs an error instead.
			var scene = s_scenes.Last(s => s.name == sceneName);
			scene.isLoaded = true;
			// Reports Additive and unloads nothing, while Unity's LoadScene(name) defaults to
			// Single and unloads the other scenes.
			sceneLoaded?.Invoke(scene, LoadSceneMode.Additive);
		}

		// Immediate, where Unity unloads over the next frames.
		public static void UnloadSceneAsync(string sceneName)
		{
			var scene = s_scenes.Last(s => s.name == sceneName);
			foreach (var go in scene.objects.ToArray()) if (go.transform.parent == null) Object.Destroy(go);
			scene.isLoaded = false;
			s_scenes.Remove(scene);
			if (activeScene == scene) activeScene = s_scenes[0];
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		public GameObject currentSelectedGameObject { get; private set; }

		/// <summary>
		/// Never cleared when the event system is disabled or destroyed, while Unity's EventSystem
		/// drops itself from current in OnDisable.
		/// </summary>
		private void OnEnable() => current = this;
		/// <summary>
		/// Only stores the object; Unity also sends deselect and select events to the old and new
		/// objects.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
	}

	public class StandaloneInputModule : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour { }
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object
	{
		public string path { get; internal set; }
	}

	// Made as a mixer asset is: with its group paths ("Master/Music") and the parameters it exposes.
	public class AudioMixer : Object
	{
		private readonly AudioMixerGroup[] m_groups;
		private readonly Dictionary<string, float> m_parameters;

		public AudioMixer(string[] groupPaths, string[] exposedParameters)
		{
			m_groups = groupPaths.Select(p => new AudioMixerGroup { path = p, name = p.Split('/').Last() }).ToArray();
			m_parameters = exposedParameters.ToDictionary(p => p, p => 0f);
		}

		public bool SetFloat(string name, float value)
		{
			if (!m_parameters.ContainsKey(name)) return false;
			m_parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) => m_parameters.TryGetValue(name, out value);

		public AudioMixerGroup[] FindMatchingGroups(string subPath) =>
			m_groups.Where(g => g.path == subPath || g.path.StartsWith(subPath + "/")).ToArray();
	}
}

namespace UnityEngine.Rendering
{
	// The scripts only import this namespace; a type keeps it in being.
	public static class GraphicsSettings { }
}
