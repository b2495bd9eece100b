// Stand-in for the Unity engine (not rebuilt): the player loop. Host is the stand-in's own entry for the
// program that plays the scene: it steps frames of a fixed 0.02 s, sends the engine's messages to the
// components, found by reflection at any access level, and runs the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FRAME = 0.02f;

		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		private static readonly HashSet<Component> s_awoken = new HashSet<Component>();
		private static readonly HashSet<Component> s_started = new HashSet<Component>();
		private static readonly Dictionary<string, MethodInfo> s_messages = new Dictionary<string, MethodInfo>();

		public static void Step()
		{
			Time.s_frames++;
			WWW.waitPending();
			foreach (Component component in live())
			{
				if (s_started.Add(component))
				{
					send(component, "Start");
				}
			}
			sendAll("FixedUpdate");
			sendAll("Update");
			resume(false);
			sendAll("LateUpdate");
			resume(true);
		}

		// Steps the frames of that much game time; stops early once the application quits.
		public static void Run(float seconds)
		{
			for (int frame = (int)Math.Round(seconds / FRAME); frame > 0 && !Application.s_quit; frame--)
			{
				Step();
			}
		}

		// Sends a message to every component of the active objects, as the OS's focus and pause reach them.
		public static void sendAll(string message, params object[] args)
		{
			foreach (Component component in live())
			{
				send(component, message, args);
			}
		}

		public static void send(Component component, string message, params object[] args)
		{
			MethodInfo method = find(component.GetType(), message, args.Length);
			if (method == null || component.m_destroyed)
			{
				return;
			}
			try
			{
				method.Invoke(component, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException);
			}
		}

		// Forgets the whole scene, its coroutines and the game time.
		public static void Reset()
		{
			foreach (GameObject gameObject in GameObject.s_objects.ToArray())
			{
				Object.Destroy(gameObject);
			}
			s_coroutines.Clear();
			s_awoken.Clear();
			s_started.Clear();
			Time.s_frames = 0;
			Application.s_quit = false;
		}

		internal static void enable(Component component)
		{
			if (s_awoken.Add(component))
			{
				send(component, "Awake");
			}
			if (component.gameObject.activeSelf)
			{
				send(component, "OnEnable");
			}
		}

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(owner, routine);
			s_coroutines.Add(coroutine);
			advance(coroutine);
			return coroutine;
		}

		private static List<Component> live()
		{
			List<Component> components = new List<Component>();
			foreach (GameObject gameObject in GameObject.s_objects.ToArray())
			{
				if (gameObject.activeSelf)
				{
					components.AddRange(gameObject.m_components);
				}
			}
			return components;
		}

		private static MethodInfo find(Type type, string message, int count)
		{
			string key = type.FullName + "." + message + "/" + count;
			if (!s_messages.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						int parameters = method.GetParameters().Length;
						if (method.Name == message && (parameters == count || parameters == 0) && (found == null || parameters == count))
						{
							found = method;
						}
					}
				}
				s_messages[key] = found;
			}
			return found;
		}

		private static void advance(Coroutine coroutine)
		{
			try
			{
				if (!coroutine.m_routine.MoveNext())
				{
					coroutine.m_done = true;
					return;
				}
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
				coroutine.m_done = true;
				return;
			}
			coroutine.m_wait = coroutine.m_routine.Current;
			coroutine.m_frame = Time.s_frames;
			if (coroutine.m_wait is WaitForSeconds wait)
			{
				coroutine.m_until = Time.time + wait.m_seconds;
			}
		}

		private static bool ready(Coroutine coroutine, bool endOfFrame)
		{
			object wait = coroutine.m_wait;
			if (wait is WaitForEndOfFrame)
			{
				return endOfFrame;
			}
			if (endOfFrame)
			{
				return false;
			}
			if (wait is WaitForSeconds)
			{
				return Time.time >= coroutine.m_until - 0.001f;
			}
			if (wait is Coroutine nested)
			{
				return nested.m_done;
			}
			if (wait is WWW www)
			{
				return www.isDone;
			}
			return coroutine.m_frame < Time.s_frames;
		}

		private static void resume(bool endOfFrame)
		{
			foreach (Coroutine coroutine in s_coroutines.ToArray())
			{
				// As in Unity, a coroutine ends with its component or when its object is deactivated.
				if (coroutine.m_owner.m_destroyed || !coroutine.m_owner.gameObject.activeSelf)
				{
					coroutine.m_done = true;
				}
				if (!coroutine.m_done && ready(coroutine, endOfFrame))
				{
					advance(coroutine);
				}
			}
			s_coroutines.RemoveAll(coroutine => coroutine.m_done);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly IEnumerator m_routine;
		internal object m_wait;
		internal float m_until;
		internal int m_frame;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public static class Time
	{
		internal static int s_frames;

		/// <summary>
		/// Each Step counts as one 0.02 s frame and sends FixedUpdate exactly once, whereas in
		/// Unity deltaTime follows the real frame time and FixedUpdate may run several times or not
		/// at all in a frame.
		/// </summary>
		public static float deltaTime
		{
			get { return Host.FRAME; }
		}

		/// <summary>
		/// Game time is the number of Steps taken times 0.02 s, so it moves only when the host
		/// steps, not with the clock as in Unity.
		/// </summary>
		public static float time
		{
			get { return s_frames * Host.FRAME; }
		}

		public static float timeSinceLevelLoad
		{
			get { return time; }
		}
	}
}
