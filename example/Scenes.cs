// The two scenes, built from the game's scripts the way the scene files would hold them: objects, positions,
// and each script's fields set as the inspector sets them. Clips and textures are blank placeholders.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const int k_TableLayer = 8, k_GazeLayer = 9;

	/// <summary>
	/// The array index is the build index: Host.Start loads entry 0, MainMenu, first, and loading
	/// level 1 builds Game.
	/// </summary>
	public static readonly (string name, Action build)[] All = { ("MainMenu", BuildMenu), ("Game", BuildGame) };

	static void BuildMenu()
	{
		GameObject music = Make("Music", Vector3.zero);
		// The menu's own music source; Audiocontrol sits on the same object as it.
		Add<AudioSource>(music, "clip", Clip("MenuMusic", 60.0f));
		Add<Audiocontrol>(music);
		Add<InputManager>(Make("PermanentManager", Vector3.zero));
		Make("StatusLine", Vector3.zero);
		Make("StatusLine2", Vector3.zero);
		Animator fade = Add<Animator>(Make("Fade", Vector3.zero));
		fade.AddTransition("FadeOut", "Faded", 0.5f);

		// Besides the music source, the menu gets the scene name Game in its Game field and three
		// Text objects. The quality text starts as Fantastic, matching the quality slider's
		// starting value of 5 and the level 5 that Host.Start sets.
		MenuControl menu = Add<MenuControl>(Make("Menu", Vector3.zero), "music", music.GetComponent<AudioSource>(), "Game", "Game",
			"MusicVol", Add<Text>(Make("MusicVolText", Vector3.zero)), "SoundVol", Add<Text>(Make("SoundVolText", Vector3.zero)),
			"QualLevel", Add<Text>(Make("QualityText", Vector3.zero), "text", "Fantastic"));
		// The slider listeners drop the value they are passed and call the menu's methods with no
		// argument.
		Add<Slider>(Make("MusicSlid", Vector3.zero)).onValueChanged.AddListener(a_Value => menu.Music());
		Add<Slider>(Make("SoundSlid", Vector3.zero)).onValueChanged.AddListener(a_Value => menu.Sound());
		Slider quality = Add<Slider>(Make("QualitySlid", Vector3.zero), "value", 5.0f);
		quality.onValueChanged.AddListener(a_Value => menu.Quality());
		Button start = Add<Button>(Make("Start", Vector3.zero));
		// Start carries two listeners: the menu's StartGame and the fade animation.
		start.onClick.AddListener(menu.StartGame);
		start.onClick.AddListener(() => fade.Play("FadeOut"));
		Add<Button>(Make("Exit", Vector3.zero)).onClick.AddListener(menu.ClickExit);
	}

	static void BuildGame()
	{
		// Templates go under this holder, which is deactivated. Wake skips objects that are not
		// active in the hierarchy, and Live leaves them out, so no template script wakes, starts
		// or updates.
		GameObject prefabs = Make("Prefabs", new Vector3(0, -100, 0));
		prefabs.SetActive(false);

		GameObject audioSource = Make("AudioSource", Vector3.zero, prefabs);
		Add<AudioSource>(audioSource);
		// Arguments are the name, volume from and to, pitch from and to, then the clips. Other
		// scripts refer to these names as strings, so Clink, Break, CashGained, FoodDelivered,
		// WindowSpawn, WindowHit and WindowBreak must be spelled the same there.
		Add<AudioEffectPlayer>(Make("AudioEffects", Vector3.zero), "m_AudioSourcePrefab", audioSource, "m_AudioEffects", new[] {
			Effect("Clink", 0.6f, 1.0f, 0.9f, 1.2f, Clip("Clink1", 0.2f), Clip("Clink2", 0.3f)),
			Effect("Break", 1.0f, 1.0f, 0.8f, 1.0f, Clip("Break", 0.8f)),
			Effect("CashGained", 1.0f, 1.0f, 1.0f, 1.0f, Clip("CashGained", 1.0f)),
			Effect("FoodDelivered", 1.0f, 1.0f, 1.0f, 1.0f, Clip("FoodDelivered", 1.0f)),
			Effect("WindowSpawn", 0.8f, 1.0f, 1.0f, 1.0f, Clip("WindowSpawn", 0.5f)),
			Effect("WindowHit", 0.8f, 1.0f, 0.9f, 1.1f, Clip("WindowHit", 0.3f)),
			Effect("WindowBreak", 1.0f, 1.0f, 0.9f, 1.1f, Clip("WindowBreak1", 1.0f), Clip("WindowBreak2", 1.2f)) });

		Add<GameManager>(Make("GameManager", Vector3.zero), "m_Style", new GUIStyle());
		// Game builds its own PermanentManager and Music, as the menu did. Load unloads every root
		// first, so nothing is carried over from the menu scene.
		Add<InputManager>(Make("PermanentManager", Vector3.zero));
		GameObject music = Make("Music", Vector3.zero);
		Add<AudioSource>(music, "clip", Clip("GameMusic", 120.0f));
		Add<Audiocontrol>(music);

		// The waiter, with the tray's hook and the camera; the tray follows the hook.
		GameObject player = Make("Player", Vector3.zero);
		// The hook is 1 up and 0.6 ahead of the player, and the camera is at eye height 1.6. Make
		// sets world positions, and the player is at the origin.
		GameObject trayHook = Make("TrayHook", new Vector3(0, 1, 0.6f), player);
		GameObject camera = Make("Main Camera", new Vector3(0, 1.6f, 0), player);
		Add<Camera>(camera);
		DepthOfFieldScatter depthOfField = Add<DepthOfFieldScatter>(camera);
		// In C#, << binds tighter than |, so the mask is 256 | 512 = 768. That covers tables and
		// the globe.
		EyeTracker eyeTracker = Add<EyeTracker>(camera, "m_CursorMask", (LayerMask)(1 << k_TableLayer | 1 << k_GazeLayer),
			"m_RawInputColor", Color.green, "m_CursorTexture", new Texture());
		// EyeFocus is given the tracker and the depth-of-field component that sit on this same
		// camera.
		Add<EyeFocus>(camera, "m_EyeTracker", eyeTracker, "m_DOFEffect", depthOfField, "m_MaxFocus", 20.0f, "m_TrayFocusMax", 2.0f,
			"m_DebugTexture", new Texture());
		Add<CameraWobble>(camera, "m_TargetRot", camera.transform, "m_InterpSpeed", 0.1f);
		// The CharacterController is added inside the argument list, so it exists before
		// PlayerController is added and is handed to it as a field.
		Add<PlayerController>(player, "m_CharacterController", Add<CharacterController>(player),
			"m_PlayerSpeed", new PlayerSpeed { m_MinSpeed = 0, m_DefaultSpeed = 100, m_MaxSpeed = 300 },
			"m_PlayerAcceleration", new PlayerAcceleration { m_Movement = 500, m_Rotational = 2 },
			"m_RotationSensitivity", 3.0f, "m_TrayHook", trayHook.transform);
		// The tray is a root object placed at the hook, not its child. It has a kinematic body, so
		// physics does not push it.
		GameObject tray = Make("Tray", trayHook.transform.position);
		Add<TrayController>(tray, "m_Rigidbody", Add<Rigidbody>(tray, "isKinematic", true), "m_MaxRotSpeed", 180.0f,
			"m_RotAcceleration", 2000.0f, "m_KeyboardMultiplier", 1.0f, "m_MaxAngle", 30.0f);
		Add<SphereCollider>(tray, "radius", 0.3f);
		Add<ScriptParenter>(Make("Cap", Vector3.zero), "m_Target", camera.transform);

		// The kitchen fills the tray from its funnel with the next delivery set.
		GameObject kitchen = Make("Kitchen", new Vector3(0, 1, 4));
		// The tray spot, funnel heights (3 high, 1.5 low), item spawn point and sign are all
		// children of the kitchen at z 4, so they are destroyed with it.
		Add<Kitchen>(kitchen, "m_TrayPosition", Make("Kitchen TraySpot", new Vector3(0, 1, 4), kitchen).transform,
			"m_FunnelPositionHigh", Make("Funnel High", new Vector3(0, 3, 4), kitchen).transform,
			"m_FunnelPositionLow", Make("Funnel Low", new Vector3(0, 1.5f, 4), kitchen).transform,
			"m_ItemSpawnStartPosition", Make("Item Spawn", new Vector3(0, 1.2f, 4), kitchen).transform,
			"m_MinMaxXZ", new Vector2(0.2f, 0.2f), "m_TrayDockingDistance", 1.0f,
			"m_Funnel", Make("Funnel", new Vector3(0, 3, 4), kitchen), "m_ReturnVisuals", Make("Kitchen Sign", new Vector3(0, 2.5f, 4), kitchen));
		// The two sound names must match effects registered above. Delivery sets and reward items
		// are built under the inactive holder as templates.
		Add<DeliveryItemManager>(Make("DeliveryItemManager", Vector3.zero), "m_Kitchen", kitchen.GetComponent<Kitchen>(),
			"m_FillLockTime", 1.0f, "m_FillSpawnTime", 0.5f, "m_FillUnlockTime", 1.0f, "m_TipSpawnBounds", 0.1f, "m_TipSpawnHeight", 0.05f,
			"m_TipWaitTime", 1.5f, "m_MaximumTip", 3.0f, "m_DeliveryTimeMultiplier", 1.0f,
			"m_CashGainedSoundEffect", "CashGained", "m_FoodDeliveredSoundEffect", "FoodDelivered",
			"m_DeliverySets", new[] { DeliverySet("Set A", prefabs, ("Burger", 50), ("Soda", 30)), DeliverySet("Set B", prefabs, ("Soup", 40), ("Salad", 40)) },
			"m_RewardItemPrefabs", new[] { Food("Coin", 10, Vector3.zero, prefabs), Food("Bill", 20, Vector3.zero, prefabs) });

		// Two customers, each with a table that shows the time left when looked at.
		for (int number = 1; number <= 2; ++number)
		{
			// Customer 1 stands at x 3 and customer 2 at x -3, both at z 7. Their tables are half
			// a unit further back.
			float x = number == 1 ? 3 : -3;
			GameObject customer = Make("Customer" + number, new Vector3(x, 1, 7));
			GameObject waiting = Make("Customer" + number + " Wait", new Vector3(x, 2.2f, 7), customer);
			// The timer is a child of the wait object, so it is active only while that object is.
			GameObject timer = Make("Customer" + number + " Timer", new Vector3(x, 2.6f, 7), waiting);
			Add<TimerFaceCamera>(timer);
			GameObject table = Make("Table" + number, new Vector3(x, 0.8f, 7.5f));
			// Layer 8 puts each table in both the tracker's mask and its own EyeVisibility mask
			// (256). The globe on layer 9 is only in the tracker's.
			table.layer = k_TableLayer;
			Add<SphereCollider>(table, "radius", 0.6f);
			Add<AudioSource>(customer, "clip", Clip("TimeLow", 1.0f));
			// The customer's trigger sphere, radius 1.2, is larger than the table's solid one at
			// 0.6.
			Add<SphereCollider>(customer, "isTrigger", true, "radius", 1.2f);
			// A customer accepts delivery for 60 seconds and counts as low at 10. EyeVisibility
			// sits on the table and shows the timer as its visuals.
			Add<DeliveryPoint>(customer, "m_AcceptableDeliveryTime", 60.0f, "m_WaitVisuals", waiting,
				"m_DeliveredVisuals", Make("Customer" + number + " Delivered", new Vector3(x, 2.2f, 7), customer),
				"m_DangerAnimator", Add<Animator>(Make("Customer" + number + " Danger", new Vector3(x, 2.2f, 7), customer)),
				"m_TimeText", Add<Text>(timer), "m_EyeVisibility", Add<EyeVisibility>(table, "m_Visuals", timer,
				"m_Layermask", (LayerMask)(1 << k_TableLayer)), "m_TimeLow", 10.0f);
		}

		GameObject hud = Make("HUD", Vector3.zero);
		Add<Canvas>(hud);
		// The score text starts at 0.
		GameUI gameUI = Add<GameUI>(hud, "ScoreTxt", Add<Text>(Make("ScoreText", Vector3.zero, hud), "text", "0"));
		GameObject winLose = Make("Winlose", Vector3.zero);
		// The win and lose screen starts with its canvas and both frame animators disabled.
		Add<Canvas>(winLose, "enabled", false);
		Add<Animator>(Make("WinFrame", Vector3.zero, winLose), "enabled", false);
		Add<Animator>(Make("LoseFrame", Vector3.zero, winLose), "enabled", false);
		Add<Text>(Make("ScoreScreenText", Vector3.zero, winLose));
		Add<Button>(Make("Retry", Vector3.zero, winLose)).onClick.AddListener(gameUI.Retry);
		Add<Button>(Make("Quit", Vector3.zero, winLose)).onClick.AddListener(gameUI.Quit);

		// Scenery.
		Add<Swim>(Make("Fish", new Vector3(-5.5f, 1.5f, 8.5f)), "m_MaxSpeed", 1.0f, "m_EdgeScalar", 5.0f, "m_Trust", 0.01f,
			"m_EdgeForce", new AnimationCurve(new Keyframe(-0.5f, 1), new Keyframe(0, 0), new Keyframe(0.5f, -1)),
			"m_Min", new Vector3(-6, 1, 8), "m_Max", new Vector3(-5, 2, 9));
		Add<Rotator>(Make("Fan", new Vector3(0, 3, 6)), "m_RotateAround", Vector3.up, "m_RotateSpeed", 90.0f);
		GameObject globe = Make("Globe", new Vector3(0, 1.6f, 12));
		globe.layer = k_GazeLayer;
		Add<SphereCollider>(globe, "radius", 0.5f);
		Add<EyeRotator>(globe, "m_EyeTracker", eyeTracker, "m_RotateAxis", Vector3.up, "m_RotateSpeed", 180.0f);

		GameObject windows = Make("Windows", new Vector3(12, 0, 6));
		// Euler(0, 90, 0) turns the object's forward axis, (0, 0, 1), to world (1, 0, 0).
		windows.transform.rotation = Quaternion.Euler(0, 90, 0);
		// Windows spawn at height 8 and despawn at 0, with 1 to 3 seconds between spawns and up to
		// 2 to either side.
		Add<WindowEffectPlayer>(windows, "m_EffectPrefabs", new[] { Window("Window A", prefabs), Window("Window B", prefabs) },
			"m_FallingSpeed", 5.0f, "m_DespawnHeight", 0.0f, "m_SpawnHeight", 8.0f, "m_MaxLeft", 2.0f, "m_MaxRight", 2.0f,
			"m_MinTimeBetweenSpawns", 1.0f, "m_MaxTimeBetweenSpawns", 3.0f);
		// The street sphere is centred at y -4.5 with radius 5, so its top is at y 0.5.
		Add<SphereCollider>(Make("Street", new Vector3(12, -4.5f, 6)), "radius", 5.0f);

		GameObject ragdoll = Make("Ragdoll", new Vector3(-2, 1, 5));
		// The ragdoll's trigger and RigidbodyActivator are on the parent. The arm and leg carry
		// their own bodies, and only the arm twitches.
		Add<SphereCollider>(ragdoll, "isTrigger", true, "radius", 0.5f);
		Add<RigidbodyActivator>(ragdoll);
		GameObject arm = Make("Ragdoll Arm", new Vector3(-2.3f, 1.3f, 5), ragdoll);
		Add<Rigidbody>(arm);
		Add<RagdollTwitch>(arm, "m_MinTimeBetweenPushes", 0.5f, "m_MaxTimeBetweenPushes", 1.5f, "m_PushForce", 50.0f);
		Add<Rigidbody>(Make("Ragdoll Leg", new Vector3(-2, 0.5f, 5), ragdoll));

		GameObject person = Make("Person", new Vector3(-4, 0, 2));
		Add<Rigidbody>(person, "mass", 70.0f);
		Add<AudioSource>(person);
		Add<ExplodingPeople>(person, "male", Clip("Male", 1.5f), "female", Clip("Female", 1.5f));
	}

	static GameObject DeliverySet(string a_Name, GameObject a_Prefabs, params (string name, int score)[] a_Items)
	{
		// Sets sit under the inactive holder, 1.1 up at the kitchen's z of 4.
		GameObject set = Make(a_Name, new Vector3(0, 1.1f, 4), a_Prefabs);
		for (int i = 0; i < a_Items.Length; ++i)
		{
			// Item i is placed at x = 0.2·i - 0.1, so a two-item set puts its items at -0.1 and
			// 0.1, centred on x 0.
			Food(a_Items[i].name, a_Items[i].score, new Vector3(0.2f * i - 0.1f, 1.1f, 4), set);
		}
		return set;
	}

	// Weightless, as the stand-in has no contact to hold food on the tray.
	static DeliveryItem Food(string a_Name, int a_Score, Vector3 a_Position, GameObject a_Parent)
	{
		GameObject item = Make(a_Name, a_Position, a_Parent);
		Add<Rigidbody>(item, "useGravity", false);
		Add<SphereCollider>(item, "radius", 0.08f);
		// The collision and break names match the Clink and Break effects.
		return Add<DeliveryItem>(item, "m_CollisionSoundEffect", "Clink", "m_BreakSoundEffect", "Break", "m_ScoreValue", a_Score,
			"m_CenterWeightOffset", new Vector3(0, -0.02f, 0));
	}

	static WindowEffect Window(string a_Name, GameObject a_Prefabs)
	{
		GameObject window = Make(a_Name, Vector3.zero, a_Prefabs);
		Add<Rigidbody>(window);
		Add<SphereCollider>(window, "radius", 0.4f);
		// The window's hit and spawn and break sounds name the Window effects registered above.
		Add<CollisionSoundPlayer>(window, "m_CollisionSoundEffect", "WindowHit");
		return Add<WindowEffect>(window, "m_SpawnSound", "WindowSpawn", "m_BreakSound", "WindowBreak");
	}

	static AudioEffect Effect(string a_Name, float a_MinVolume, float a_MaxVolume, float a_MinPitch, float a_MaxPitch, params AudioClip[] a_Clips)
	{
		var effect = new AudioEffect { m_Name = a_Name };
		// m_Name is set by the initializer. The other fields go through Set, which also reaches
		// non-public ones.
		Set(effect, "m_Effects", a_Clips, "m_MinVolume", a_MinVolume, "m_MaxVolume", a_MaxVolume, "m_MinPitch", a_MinPitch, "m_MaxPitch", a_MaxPitch);
		return effect;
	}

	/// <summary>
	/// The clip is mono at 44100 samples a second, so 0.2 s gives 8820 samples and 120 s gives
	/// 5,292,000.
	/// </summary>
	static AudioClip Clip(string a_Name, float a_Seconds) { return AudioClip.Create(a_Name, (int)(44100 * a_Seconds), 1, 44100, false); }

	static GameObject Make(string a_Name, Vector3 a_Position, GameObject a_Parent = null)
	{
		var gameObject = new GameObject(a_Name);
		// The parent is set before the position, so a_Position is always the world position. With
		// no parent, SetParent(null) leaves the object as a root.
		gameObject.transform.SetParent(a_Parent?.transform);
		gameObject.transform.position = a_Position;
		return gameObject;
	}

	/// <summary>
	/// Load builds with Loading set, and Wake returns at once while it is set. Every field set here
	/// is therefore in place before Load wakes the scene's roots.
	/// </summary>
	static T Add<T>(GameObject a_Object, params object[] a_Fields) where T : Component, new()
	{
		T component = a_Object.AddComponent<T>();
		Set(component, a_Fields);
		return component;
	}

	// Sets fields or properties by name, private serialized ones too, as a scene file holds them.
	public static void Set(object a_Target, params object[] a_Fields)
	{
		const System.Reflection.BindingFlags k_All = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		// The arguments are name and value pairs: name at even indexes, value right after.
		for (int i = 0; i < a_Fields.Length; i += 2)
		{
			var name = (string)a_Fields[i];
			// A name is looked up as a field first, then as a property. A name that is neither
			// makes GetProperty return null, and the call throws.
			var field = a_Target.GetType().GetField(name, k_All);
			if (field != null)
			{
				field.SetValue(a_Target, a_Fields[i + 1]);
			}
			else
			{
				a_Target.GetType().GetProperty(name, k_All).SetValue(a_Target, a_Fields[i + 1]);
			}
		}
	}
}
