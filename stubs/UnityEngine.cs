// Stand-in for the Unity engine, which is not rebuilt here: only the members the scripts and the
// host in example/ call. It holds the loaded scene, runs frames and records what OnGUI draws
// instead of rendering it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour
	{
		internal bool started;

		// Calls the named method, public or not, with the value when it takes one; false when there is none.
		internal bool call(string method, object value = null)
		{
			MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(m == null)
			{
				return false;
			}
			m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return true;
		}
	}

	public class GameObject
	{
		public string name;
		public string tag;
		public bool active = true;
		List<MonoBehaviour> components = new List<MonoBehaviour>();

		// Not Unity API: the loaded scene's objects, in the order they were made.
		public static List<GameObject> scene = new List<GameObject>();

		public GameObject(string name, string tag = "Untagged")
		{
			this.name = name;
			this.tag = tag;
			scene.Add(this);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return scene.Find(o => o.active && o.tag == tag);
		}

		public T AddComponent<T>() where T : MonoBehaviour, new()
		{
			T component = new T();
			components.Add(component);
			component.call("Awake");
			return component;
		}

		public MonoBehaviour GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public void SendMessage(string method, object value = null)
		{
			bool received = false;
			foreach(MonoBehaviour c in components)
			{
				received |= c.call(method, value);
			}
			if(!received)
			{
				Console.Error.WriteLine("SendMessage " + method + " has no receiver!");
			}
		}

		public void SetActive(bool value)
		{
			active = value;
		}

		// Not Unity API: one frame of the given seconds. Start once before a script's first Update,
		// then Update, then OnGUI, on the objects that are active.
		public static void frame(float seconds)
		{
			Time.frame_time = seconds;
			GUI.drawn.Clear();
			foreach(string method in new[] { "Start", "Update", "OnGUI" })
			{
				foreach(GameObject o in scene.ToArray())
				{
					foreach(MonoBehaviour c in o.active ? o.components.ToArray() : new MonoBehaviour[0])
					{
						if(!c.started)
						{
							c.started = true;
							c.call("Start");
						}
						if(method != "Start")
						{
							c.call(method);
						}
					}
				}
			}
			GUI.tap = null;
			Input.buttons_down.Clear();
		}
	}

	public class Collision {}
	public class Collider {}

	public class Texture
	{
		public string name;
	}

	public class Texture2D : Texture {}

	public class GUITexture : MonoBehaviour
	{
		public Texture texture;

		// The engine draws it over the scene; here it is recorded with what OnGUI draws.
		void OnGUI()
		{
			if(texture != null)
			{
				GUI.drawn.Add("gui texture " + texture.name);
			}
		}
	}

	public class GUIStyle
	{
		public string name;
	}

	public class GUISkin
	{
		public GUIStyle[] customStyles;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public override string ToString()
		{
			return "(" + x + ", " + y + ", " + width + ", " + height + ")";
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity;
	}

	public struct Matrix4x4
	{
		Vector3 position, scale;

		public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			return new Matrix4x4 { position = position, scale = scale };
		}

		// Not Unity API: a screen point taken back into the GUI's own coordinates.
		internal Vector3 to_gui(Vector3 point)
		{
			return new Vector3((point.x - position.x) / scale.x, (point.y - position.y) / scale.y, 0);
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));
		// Not Unity API: what this frame's OnGUI drew, and the host's tap in screen pixels.
		public static List<string> drawn = new List<string>();
		public static Vector3? tap;

		public static bool Button(Rect r, string text, GUIStyle style)
		{
			drawn.Add("button " + style.name + " " + r);
			if(tap == null)
			{
				return false;
			}
			Vector3 p = matrix.to_gui(tap.Value);
			return p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		public static void DrawTexture(Rect r, Texture texture)
		{
			drawn.Add("texture " + texture.name + " " + r);
		}

		public static void Label(Rect r, string text, GUIStyle style)
		{
			drawn.Add("label " + text + " " + r);
		}
	}

	public static class Mathf
	{
		public static float MoveTowards(float current, float target, float max_delta)
		{
			return Math.Abs(target - current) <= max_delta ? target : current + Math.Sign(target - current) * max_delta;
		}

		public static float Clamp(float value, float min, float max)
		{
			return Math.Clamp(value, min, max);
		}
	}

	public static class Time
	{
		internal static float frame_time;
		public static float timeScale = 1f;
		public static float deltaTime { get { return frame_time * timeScale; } }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public static class Input
	{
		// Not Unity API: the axes the host holds, and the buttons it holds down for the next frame.
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static HashSet<string> buttons_down = new HashSet<string>();

		public static float GetAxis(string name)
		{
			return axes.GetValueOrDefault(name);
		}

		public static bool GetButtonDown(string name)
		{
			return buttons_down.Contains(name);
		}
	}

	public enum RuntimePlatform { WindowsEditor, Android }

	public static class Application
	{
		public static int loadedLevel;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		// Not Unity API: the level asked for, by name or by index, that the host loads after the frame.
		public static object requested_level;

		public static void LoadLevel(string name)
		{
			requested_level = name;
		}

		public static void LoadLevel(int index)
		{
			requested_level = index;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 800;
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return ints.GetValueOrDefault(key);
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static void DeleteAll()
		{
			ints.Clear();
		}
	}
}
