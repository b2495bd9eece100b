// Stand-in for the Unity engine (not rebuilt): the device, the log, the saved preferences, the maths and the
// components the scripts use, with no physics or rendering.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine(exception);
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		// The device's network; the host sets it.
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static bool s_quit;

		public static bool isQuitting
		{
			get { return s_quit; }
		}

		/// <summary>
		/// This only sets the flag that stops Host.Run, and the process goes on, unlike Unity,
		/// which shuts the player down.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit()");
			s_quit = true;
		}

		// The device opens it.
		public static void OpenURL(string url)
		{
			// This only logs the address, whereas Unity hands it to the system to open.
			Debug.Log("Application.OpenURL(" + url + ")");
		}
	}

	// The device's screen and system; the host sets them.
	public static class Screen
	{
		public static int width;
		public static int height;
	}

	public static class SystemInfo
	{
		public static string operatingSystem = string.Empty;
	}

	// Kept in a file, so the values survive a restart.
	public static class PlayerPrefs
	{
		private static string s_path = "PlayerPrefs.txt";
		private static Dictionary<string, int> s_values;

		public static string path
		{
			get { return s_path; }
			set { s_path = value; s_values = null; }
		}

		private static Dictionary<string, int> values
		{
			get
			{
				if (s_values == null)
				{
					s_values = new Dictionary<string, int>();
					if (File.Exists(s_path))
					{
						foreach (string line in File.ReadAllLines(s_path))
						{
							int equals = line.LastIndexOf('=');
							s_values[line.Substring(0, equals)] = int.Parse(line.Substring(equals + 1));
						}
					}
				}
				return s_values;
			}
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			values.Clear();
			Save();
		}

		/// <summary>
		/// Values reach the file only through Save or DeleteAll, whereas Unity also writes them
		/// when the application quits, which Quit here does not do.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(s_path, lines);
		}
	}

	public static class Random
	{
		private static System.Random s_random = new System.Random();

		/// <summary>
		/// NextDouble gives 0 up to but not including 1, whereas Unity's Random.value can also
		/// return exactly 1.
		/// </summary>
		public static float value
		{
			get { return (float)s_random.NextDouble(); }
		}

		public static void InitState(int seed)
		{
			s_random = new System.Random(seed);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0)
		{
		}

		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		/// <summary>
		/// Components are compared exactly, whereas Unity's operator also counts vectors within a
		/// tiny distance of each other as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 v && this == v;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F3") + ", " + y.ToString("F3") + ", " + z.ToString("F3") + ")";
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public static bool operator ==(Rect a, Rect b)
		{
			return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height;
		}

		public static bool operator !=(Rect a, Rect b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Rect r && this == r;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, width, height);
		}

		public override string ToString()
		{
			return "(x:" + x.ToString("F2") + ", y:" + y.ToString("F2") + ", width:" + width.ToString("F2") + ", height:" + height.ToString("F2") + ")";
		}
	}

	public class Camera : Component
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float orthographicSize = 5;

		// The first camera of an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject gameObject in GameObject.s_objects)
				{
					Camera camera = gameObject.GetComponent<Camera>();
					if (gameObject.activeSelf && gameObject.tag == "MainCamera" && camera != null)
					{
						return camera;
					}
				}
				return null;
			}
		}

		// World units are screen pixels here.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return position;
		}
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	// No physics runs: a body moves only where a script or the host moves it, and setting a velocity wakes it.
	public class Rigidbody : Component
	{
		private Vector3 m_velocity;
		private bool m_sleeping;
		public RigidbodyConstraints constraints;

		public Vector3 velocity
		{
			get { return m_velocity; }
			set
			{
				m_velocity = value;
				if (value != Vector3.zero)
				{
					m_sleeping = false;
				}
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void Sleep()
		{
			m_sleeping = true;
		}

		public void WakeUp()
		{
			m_sleeping = false;
		}

		public bool IsSleeping()
		{
			return m_sleeping;
		}
	}

	public class Collider : Component
	{
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}

	public class Animator : Component
	{
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value)
		{
			m_bools[name] = value;
		}

		public bool GetBool(string name)
		{
			return m_bools.TryGetValue(name, out bool value) && value;
		}
	}

	// Only called under UNITY_ANDROID.
	public class AndroidJavaObject
	{
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	public class MultilineAttribute : Attribute
	{
		public MultilineAttribute(int lines)
		{
		}
	}

	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
