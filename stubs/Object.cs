// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only the members the game's scripts call, behaving as ../shared/STANDIN.md says.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
#pragma warning disable 660, 661 // Equals stays by reference; == and != are Unity's, where a destroyed object equals null
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator ==(Object a_Left, Object a_Right) { return ReferenceEquals(Alive(a_Left), Alive(a_Right)); }
		public static bool operator !=(Object a_Left, Object a_Right) { return !(a_Left == a_Right); }
		public static implicit operator bool(Object a_Object) { return Alive(a_Object) != null; }
		static Object Alive(Object a_Object) { return (object)a_Object == null || a_Object.m_Destroyed ? null : a_Object; }

		public static Object Instantiate(Object a_Original) { return Clone(a_Original, null, null); }
		public static Object Instantiate(Object a_Original, Vector3 a_Position, Quaternion a_Rotation) { return Clone(a_Original, a_Position, a_Rotation); }

		static Object Clone(Object a_Original, Vector3? a_Position, Quaternion? a_Rotation)
		{
			GameObject source = a_Original as GameObject ?? ((Component)a_Original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = a_Position ?? source.transform.position;
			copy.transform.rotation = a_Rotation ?? source.transform.rotation;
			foreach (var pair in map)
			{
				if (pair.Value is Component component && !(component is Transform))
				{
					component.CopyFields((Component)pair.Key, map);
				}
			}
			Scene.Wake(copy);
			return map[a_Original];
		}

		public static void Destroy(Object a_Object) { Destroy(a_Object, 0.0f); }
		public static void Destroy(Object a_Object, float a_Seconds) { Scene.Destroys.Add((a_Object, Time.time + a_Seconds)); }

		public static T FindObjectOfType<T>() where T : Component { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Component { return Scene.Live<T>().ToArray(); }

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		bool m_ActiveSelf = true;
		public int layer;

		public Transform transform { get; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string a_Name)
		{
			name = a_Name;
			transform = new Transform();
			Attach(transform);
			Scene.Objects.Add(this);
		}

		void Attach(Component a_Component)
		{
			a_Component.m_GameObject = this;
			m_Components.Add(a_Component);
		}

		public static GameObject Find(string a_Name) { return Scene.Objects.FirstOrDefault(o => o.name == a_Name && o.activeInHierarchy); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			Attach(component);
			Scene.Wake(this);
			return component;
		}

		public T GetComponent<T>() where T : Component { return m_Components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>(m_Components.OfType<T>());
			foreach (Transform child in transform.m_Children)
			{
				if (child.gameObject.activeSelf)
				{
					found.AddRange(child.gameObject.GetComponentsInChildren<T>());
				}
			}
			return found.ToArray();
		}

		public void SetActive(bool a_Active)
		{
			m_ActiveSelf = a_Active;
			Scene.Wake(this);
		}

		internal GameObject CloneTree(Transform a_Parent, Dictionary<Object, Object> a_Map)
		{
			var copy = new GameObject(name) { m_ActiveSelf = m_ActiveSelf, layer = layer };
			copy.transform.m_Parent = a_Parent;
			a_Parent?.m_Children.Add(copy.transform);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			a_Map[this] = copy;
			a_Map[transform] = copy.transform;
			foreach (Component component in m_Components.Where(c => !(c is Transform)))
			{
				var clone = (Component)Activator.CreateInstance(component.GetType(), true);
				copy.Attach(clone);
				a_Map[component] = clone;
			}
			foreach (Transform child in transform.m_Children)
			{
				child.gameObject.CloneTree(copy.transform, a_Map);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(); }

		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform node = transform; node != null; node = node.parent)
			{
				T found = node.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		// Copies the fields of the component's own classes; references into the cloned hierarchy are pointed at the copy's parts.
		internal void CopyFields(Component a_Source, Dictionary<Object, Object> a_Map)
		{
			foreach (var field in Host.Fields(GetType()))
			{
				object value = field.GetValue(a_Source);
				if (value is Object reference && a_Map.TryGetValue(reference, out Object mapped))
				{
					value = mapped;
				}
				field.SetValue(this, value);
			}
		}
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (value && !m_Enabled && !Scene.Loading)
				{
					// Unity's Behaviour prints nothing on enable; this stub writes a line when a
					// disabled behaviour is switched on outside scene loading.
					Host.Say("[" + GetType().Name.ToLowerInvariant() + "] " + name + " enabled");
				}
				m_Enabled = value;
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object a_Message) { Host.Say("[print] " + a_Message); }
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 position
		{
			// This Transform has no scale, so the world position is the parent's position plus the
			// rotated local position; Unity also applies the parents' scale.
			get { return m_Parent == null ? localPosition : m_Parent.position + m_Parent.rotation * localPosition; }
			set { localPosition = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Keeps the world position and rotation, as Unity does.
		public void SetParent(Transform a_Parent)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = a_Parent;
			a_Parent?.m_Children.Add(this);
			position = worldPosition;
			rotation = worldRotation;
		}

		public void Rotate(Vector3 a_Axis, float a_Angle) { localRotation = localRotation * Quaternion.AngleAxis(a_Angle, a_Axis); }
		public void Rotate(Vector3 a_EulerAngles) { localRotation = localRotation * Quaternion.Euler(a_EulerAngles); }
		public void LookAt(Vector3 a_Point) { LookAt(a_Point, Vector3.up); }

		public void LookAt(Vector3 a_Point, Vector3 a_Up)
		{
			Vector3 direction = a_Point - position;
			if (direction.magnitude > 0.0f)
			{
				rotation = Quaternion.LookRotation(direction, a_Up);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
