// A stand-in for the Unity engine, not the engine itself: objects, components and the one scene that
// every GameObject belongs to until it is destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Copies a GameObject with its layer, its components and its Transform's local values; the
		/// copy is in the scene, at its root.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name);
			copy.layer = source.layer;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component component in source.m_components)
			{
				if (!(component is Transform))
				{
					Component clone = (Component)component.MemberwiseClone();
					clone.m_gameObject = copy;
					copy.m_components.Add(clone);
				}
			}
			return copy;
		}

		/// <summary>
		/// Takes a GameObject and its children out of the scene; its MonoBehaviours get OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject gameObject = (GameObject)obj;
			foreach (Transform child in gameObject.transform.m_children.ToArray())
			{
				Destroy(child.gameObject);
			}
			gameObject.transform.parent = null;
			GameObject.s_scene.Remove(gameObject);
			gameObject.SendMessage("OnDestroy");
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

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> s_scene = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			s_scene.Add(this);
		}

		public int layer { get; set; }

		public Transform transform
		{
			get { return (Transform)m_components[0]; }
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in m_components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.m_gameObject = this;
			m_components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls the named method, of any access and with no arguments, on every MonoBehaviour here
		/// that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in m_components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
				if (component is MonoBehaviour && method != null)
				{
					method.Invoke(component, null);
				}
			}
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> m_children = new List<Transform>();
		private Transform m_parent;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				m_parent?.m_children.Remove(this);
				m_parent = value;
				m_parent?.m_children.Add(this);
			}
		}

		/// <summary>
		/// Rotations stay identity in this game, so every transform looks along +z.
		/// </summary>
		public Vector3 forward
		{
			get { return new Vector3(0.0f, 0.0f, 1.0f); }
		}

		public Vector3 position
		{
			get
			{
				if (m_parent == null)
				{
					return localPosition;
				}
				Vector3 origin = m_parent.position;
				Vector3 scale = m_parent.lossyScale;
				return new Vector3(origin.x + scale.x * localPosition.x, origin.y + scale.y * localPosition.y,
					origin.z + scale.z * localPosition.z);
			}
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 scale = m_parent == null ? Vector3.one : m_parent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.GetEnumerator();
		}
	}
}
