// Stand-in for the Unity player loop: the host's side of the engine stand-in (not a Unity API). It keeps the
// scenes and the live objects, sends the scripts' messages by name, runs frames and prints what a player would
// see or hear, one line each, as ../shared/STANDIN.md says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace StandIn
{
	public static class Host
	{
		public static TextWriter Output = Console.Out;
		public static Action<Exception> OnError = a_Error => Console.Error.WriteLine(a_Error);
		public static bool Quit { get { return Application.s_Quit; } }

		// Forgets everything of an earlier run, registers the scenes by build index, loads scene 0 and plays its first frame.
		public static void Start(params (string name, Action build)[] a_Scenes)
		{
			Scene.Destroys.Clear();
			Application.s_Scenes = a_Scenes;
			Application.s_Quit = false;
			Time.time = 0.0f;
			Input.s_Held.Clear();
			Input.s_Down.Clear();
			Input.mousePosition = Vector3.zero;
			PlayerPrefs.s_Values.Clear();
			QualitySettings.SetQualityLevel(5);
			AudioListener.volume = 1.0f;
			UnityEngine.Random.s_Random = new System.Random(1);
			Physics.s_Overlaps.Clear();
			GUI.s_Shown = "";
			Scene.Load(0);
			Scene.Frame();
		}

		public static void Frames(int a_Count)
		{
			for (int i = 0; i < a_Count && !Quit; ++i)
			{
				Scene.Frame();
			}
		}

		// The key goes down and is held for the frames.
		public static void Key(KeyCode a_Key, int a_Frames)
		{
			Input.s_Held.Add(a_Key);
			Input.s_Down.Add(a_Key);
			Frames(a_Frames);
			Input.s_Held.Remove(a_Key);
		}

		public static void Mouse(float a_X, float a_Y) { Input.mousePosition = new Vector3(a_X, a_Y, 0.0f); }

		// Finds an object of the current scene by name, an active one first, else an inactive one.
		public static GameObject Find(string a_Name) { return Scene.Objects.Where(o => o.name == a_Name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault(); }

		// The fields of a component's own classes, from its type down to Component.
		public static IEnumerable<FieldInfo> Fields(Type a_Type)
		{
			for (Type type = a_Type; type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(Scene.k_Members))
				{
					yield return field;
				}
			}
		}

		internal static void Say(string a_Line) { Output.WriteLine(a_Line); }
	}

	internal static class Scene
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<(UnityEngine.Object target, float due)> Destroys = new List<(UnityEngine.Object, float)>();
		internal static bool Loading;
		internal const BindingFlags k_Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_Components.OfType<T>()).ToList();
		}

		static bool Runs(MonoBehaviour a_Behaviour)
		{
			return !a_Behaviour.m_Destroyed && a_Behaviour.enabled && a_Behaviour.gameObject.activeInHierarchy;
		}

		internal static void Send(Component a_Target, string a_Message, params object[] a_Arguments)
		{
			Type type = a_Target.GetType();
			if (!s_Messages.TryGetValue((type, a_Message), out MethodInfo method))
			{
				for (Type owner = type; method == null && owner != typeof(MonoBehaviour) && owner != null; owner = owner.BaseType)
				{
					method = owner.GetMethod(a_Message, k_Members);
				}
				s_Messages[(type, a_Message)] = method;
			}
			try
			{
				method?.Invoke(a_Target, method.GetParameters().Length == 0 ? null : a_Arguments);
			}
			catch (TargetInvocationException error)
			{
				Host.OnError(error.InnerException);
			}
		}

		// Sends a message to every running script on the object.
		internal static void SendAll(GameObject a_Object, string a_Message, params object[] a_Arguments)
		{
			foreach (MonoBehaviour behaviour in a_Object.m_Components.OfType<MonoBehaviour>().ToList())
			{
				if (Runs(behaviour))
				{
					Send(behaviour, a_Message, a_Arguments);
				}
			}
		}

		// Awake for each component of the object and its children that has become active; a scene wakes once built.
		internal static void Wake(GameObject a_Object)
		{
			if (Loading || !a_Object.activeInHierarchy)
			{
				return;
			}
			foreach (Component component in a_Object.m_Components.ToList())
			{
				if (!component.m_Awoken)
				{
					component.m_Awoken = true;
					Send(component, "Awake");
				}
			}
			foreach (Transform child in a_Object.transform.m_Children.ToList())
			{
				Wake(child.gameObject);
			}
		}

		internal static void Load(int a_Index)
		{
			Unload();
			Application.loadedLevel = a_Index;
			Loading = true;
			Application.s_Scenes[a_Index].build();
			Loading = false;
			foreach (GameObject root in Objects.Where(o => o.transform.parent == null).ToList())
			{
				Wake(root);
			}
			Host.Say("[level] " + Application.s_Scenes[a_Index].name);
		}

		internal static void Unload()
		{
			foreach (GameObject root in Objects.Where(o => o.transform.parent == null).ToList())
			{
				DestroyNow(root);
			}
			Objects.Clear();
		}

		internal static void Frame()
		{
			List<MonoBehaviour> waiting;
			while ((waiting = Live<MonoBehaviour>().Where(b => !b.m_Started && b.m_Awoken && b.enabled).ToList()).Count > 0)
			{
				foreach (MonoBehaviour behaviour in waiting)
				{
					behaviour.m_Started = true;
					Send(behaviour, "Start");
				}
			}
			Run("FixedUpdate");
			Physics.Step();
			Run("Update");
			foreach (Animator animator in Live<Animator>())
			{
				animator.Advance();
			}
			GUI.s_Labels.Clear();
			Run("OnGUI");
			GUI.Show();
			foreach (UnityEngine.UI.Text text in Objects.SelectMany(o => o.m_Components.OfType<UnityEngine.UI.Text>()).ToList())
			{
				text.Show();
			}

			foreach (var destroy in Destroys.Where(d => d.due <= Time.time).ToList())
			{
				Destroys.Remove(destroy);
				DestroyNow(destroy.target);
			}
			int level = Application.s_Pending;
			if (level >= 0)
			{
				Application.s_Pending = -1;
				Load(level);
				foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
				{
					Send(behaviour, "OnLevelWasLoaded", level);
				}
			}
			Time.time += Time.deltaTime;
			Input.s_Down.Clear();
		}

		static void Run(string a_Message)
		{
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
			{
				if (behaviour.m_Started && Runs(behaviour))
				{
					Send(behaviour, a_Message);
				}
			}
		}

		// OnDestroy for each component that had woken, then the object or component is gone.
		static void DestroyNow(UnityEngine.Object a_Target)
		{
			if (a_Target.m_Destroyed)
			{
				return;
			}
			if (a_Target is GameObject gameObject)
			{
				foreach (Transform child in gameObject.transform.m_Children.ToList())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component component in gameObject.m_Components.ToList())
				{
					DestroyNow(component);
				}
				gameObject.transform.parent?.m_Children.Remove(gameObject.transform);
				Objects.Remove(gameObject);
			}
			else if (a_Target is Component component)
			{
				if (component.m_Awoken)
				{
					Send(component, "OnDestroy");
				}
				if (!(component is Transform))
				{
					component.gameObject.m_Components.Remove(component);
				}
			}
			a_Target.m_Destroyed = true;
		}
	}
}
