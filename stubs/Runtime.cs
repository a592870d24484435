// Stand-in for the rest of the Unity engine that the game's scripts call: time, input, screen, scenes, saved
// settings, camera, audio, animator, canvas, immediate-mode GUI and editor gizmos. What a player would see or
// hear is printed as one line (see ../shared/STANDIN.md).
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 seconds a frame, where Unity measures each frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { Space, W, A, S, D, Q, E, R, F, Y, U }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKey(KeyCode a_Key) { return s_Held.Contains(a_Key); }
		public static bool GetKeyDown(KeyCode a_Key) { return s_Down.Contains(a_Key); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 screen, not the real window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Application
	{
		internal static (string name, Action build)[] s_Scenes;
		internal static int s_Pending = -1;
		internal static bool s_Quit;

		public static int loadedLevel { get; internal set; }
		public static bool isPlaying { get { return true; } }

		// The scene is changed at the end of the frame.
		public static void LoadLevel(int a_Index) { s_Pending = a_Index; }
		public static void LoadLevel(string a_Name) { s_Pending = Array.FindIndex(s_Scenes, s => s.name == a_Name); }
		public static void Quit() { s_Quit = true; }
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();
		public static bool HasKey(string a_Key) { return s_Values.ContainsKey(a_Key); }
		public static int GetInt(string a_Key) { return s_Values.TryGetValue(a_Key, out int value) ? value : 0; }
		public static void SetInt(string a_Key, int a_Value) { s_Values[a_Key] = a_Value; }
	}

	public static class QualitySettings
	{
		static int s_Level;
		public static void SetQualityLevel(int a_Level) { s_Level = Math.Clamp(a_Level, 0, 5); }
		public static int GetQualityLevel() { return s_Level; }
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		public float fieldOfView = 60.0f;

		/// <summary>
		/// Takes the first enabled camera; Unity's Camera.main also needs the MainCamera tag.
		/// </summary>
		public static Camera main { get { return Scene.Live<Camera>().FirstOrDefault(c => c.enabled); } }

		// From the camera through the screen point (pixels from the bottom left), fieldOfView being the vertical angle.
		public Ray ScreenPointToRay(Vector3 a_Position)
		{
			float scale = (float)Math.Tan(fieldOfView * Math.PI / 360.0) / (Screen.height * 0.5f);
			var local = new Vector3((a_Position.x - Screen.width * 0.5f) * scale, (a_Position.y - Screen.height * 0.5f) * scale, 1.0f);
			return new Ray(transform.position, transform.rotation * local);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string a_Name, int a_LengthSamples, int a_Channels, int a_Frequency, bool a_Stream)
		{
			return new AudioClip { name = a_Name, length = (float)a_LengthSamples / a_Frequency };
		}
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1.0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1.0f;
		public float pitch = 1.0f;
		public bool ignoreListenerVolume;
		float m_PlayingUntil = -1.0f;

		public bool isPlaying { get { return Time.time < m_PlayingUntil; } }

		public void Play() { Play(0); }

		// The delay is in samples at 44.1 kHz.
		public void Play(ulong a_Delay)
		{
			if (clip == null)
			{
				return;
			}
			m_PlayingUntil = Time.time + a_Delay / 44100.0f + clip.length / Math.Abs(pitch);
			Host.Say("[sound] " + clip.name);
		}

		public void Stop() { m_PlayingUntil = -1.0f; }
	}

	public struct AnimatorStateInfo
	{
		internal string m_State;
		public bool IsName(string a_Name) { return m_State == a_Name; }
	}

	public class Animator : Behaviour
	{
		// The controller asset, reduced to timed transitions: a state that has one moves on after its seconds.
		readonly Dictionary<string, (string next, float seconds)> m_Transitions = new Dictionary<string, (string, float)>();
		string m_State = "";
		float m_Entered;

		public void AddTransition(string a_From, string a_To, float a_Seconds) { m_Transitions[a_From] = (a_To, a_Seconds); }

		public void Play(string a_State)
		{
			if (a_State != m_State)
			{
				Host.Say("[animator] " + name + " plays " + a_State);
			}
			m_State = a_State;
			m_Entered = Time.time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int a_Layer) { return new AnimatorStateInfo { m_State = m_State }; }

		internal void Advance()
		{
			if (enabled && m_Transitions.TryGetValue(m_State, out var transition) && Time.time - m_Entered >= transition.seconds)
			{
				Play(transition.next);
			}
		}
	}

	public class Canvas : Behaviour { }

	public class Texture : Object { }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Color textColor;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	// Draws nothing; the set of labels of a frame is printed when it changes.
	public static class GUI
	{
		internal static readonly List<string> s_Labels = new List<string>();
		internal static string s_Shown = "";

		public static Color color { get; set; } = Color.white;
		public static void Label(Rect a_Position, string a_Text, GUIStyle a_Style) { s_Labels.Add(a_Text.Replace("\n", " / ")); }
		public static void DrawTexture(Rect a_Position, Texture a_Image) { }
		public static void DrawTexture(Rect a_Position, Texture a_Image, ScaleMode a_ScaleMode) { }
		/// <summary>
		/// Returns the value unchanged, since no input reaches this slider; in Unity the user can
		/// drag it.
		/// </summary>
		public static float HorizontalSlider(Rect a_Position, float a_Value, float a_LeftValue, float a_RightValue) { return a_Value; }

		internal static void Show()
		{
			string shown = string.Join(" + ", s_Labels.Distinct());
			if (shown != s_Shown)
			{
				Host.Say("[gui] " + (shown == "" ? "(none)" : shown));
				s_Shown = shown;
			}
		}
	}

	// Editor drawing: nothing happens.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawSphere(Vector3 a_Center, float a_Radius) { }
		public static void DrawWireSphere(Vector3 a_Center, float a_Radius) { }
		public static void DrawLine(Vector3 a_From, Vector3 a_To) { }
		public static void DrawWireCube(Vector3 a_Center, Vector3 a_Size) { }
	}
}
