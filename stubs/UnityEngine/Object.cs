// Stand-in for the Unity engine (not rebuilt): the scene's objects, game objects and components.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool m_destroyed;

		/// <summary>
		/// Destruction takes effect at once and sends no OnDisable or OnDestroy, whereas Unity
		/// destroys the object after the current frame's updates and calls those messages.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj != null)
			{
				obj.destroy();
			}
		}

		internal virtual void destroy()
		{
			m_destroyed = true;
		}

		// This host loads no other scene, so every object already survives.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject gameObject in GameObject.s_objects)
			{
				if (gameObject.activeSelf)
				{
					T component = gameObject.GetComponent<T>();
					if (component != null)
					{
						return component;
					}
				}
			}
			return null;
		}

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			return (aNull && bNull) || ((object)a == (object)b && !aNull);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Object o ? this == o : (other == null && m_destroyed);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		private bool m_active = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			s_objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public bool activeSelf
		{
			get { return m_active && !m_destroyed; }
		}

		/// <summary>
		/// Deactivating sends no OnDisable, unlike Unity; activating sends Awake once and then
		/// OnEnable to each component.
		/// </summary>
		public void SetActive(bool value)
		{
			if (m_active == value || m_destroyed)
			{
				return;
			}
			m_active = value;
			foreach (Component component in m_components.ToArray())
			{
				if (!activeSelf)
				{
					break;
				}
				Host.enable(component);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_gameObject = this;
			component.name = name;
			m_components.Add(component);
			if (activeSelf)
			{
				Host.enable(component);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in m_components)
			{
				if (component is T found && !component.m_destroyed)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component component in m_components)
			{
				if (component is T t && !component.m_destroyed)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		internal override void destroy()
		{
			base.destroy();
			foreach (Component component in m_components)
			{
				component.m_destroyed = true;
			}
			s_objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject
		{
			get { return m_gameObject; }
		}

		public Transform transform
		{
			get { return m_gameObject.transform; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		internal override void destroy()
		{
			base.destroy();
			m_gameObject.m_components.Remove(this);
		}
	}

	public class MonoBehaviour : Component
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.startCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Transform parent;

		public void SetParent(Transform parent)
		{
			this.parent = parent;
		}
	}
}
