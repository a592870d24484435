/*
 * Plays the game scene through Run commands and checks sound effects, a table's timer, the globe,
 * the focus distance and the tray's rotation, then calls the Oculus conversion extensions directly
 * on hand-built values. Private fields are read with Field and written with Scenes.Set.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : Play
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts by clicking Start on the
	/// menu and waiting 30 frames.
	/// </summary>
	public EffectTests() { Run("click Start", "wait 30"); }

	[Fact]
	public void AnEffectPlaysARandomClipAtItsVolumeAndPitchAndItsSourceGoesAfterTheClip()
	{
		var player = Object.FindObjectOfType<AudioEffectPlayer>();
		// Select is lazy, so the 20 effects are played only when Assert.Equal enumerates the
		// distinct, sorted names, and both clips must have come up among them.
		var clips = Enumerable.Range(0, 20).Select(i => player.PlayEffect("Clink", Vector3.zero).GetComponent<AudioSource>().clip.name);
		Assert.Equal(new[] { "Clink1", "Clink2" }, clips.Distinct().OrderBy(n => n));

		GameObject sound = player.PlayEffect("Clink", Vector3.zero);
		AudioSource source = sound.GetComponent<AudioSource>();
		Assert.InRange(source.volume, 0.6f, 1.0f);
		Assert.InRange(source.pitch, 0.9f, 1.2f);
		Assert.True(source.isPlaying);
		// This is one second past the pitched clip length, counted in 0.02-second frames. For
		// example, a 0.5 s clip at pitch 1 gives (0.5 / 1 + 1) / 0.02 = 75, so the object must
		// still exist after 74 frames and be gone three frames later.
		int frames = (int)((source.clip.length / source.pitch + 1.0f) / Time.deltaTime);
		Run("wait " + (frames - 1));
		// Unity's == counts a destroyed object as null, so this checks that the effect object is
		// still alive.
		Assert.True(sound != null);
		Run("wait 3");
		Assert.True(sound == null);
	}

	[Fact]
	public void AnUnknownEffectOrAMissingSourcePrefabPlaysNothing()
	{
		var player = Object.FindObjectOfType<AudioEffectPlayer>();
		Assert.Null(player.PlayEffect("Unknown", Vector3.zero));

		Scenes.Set(player, "m_AudioSourcePrefab", null);
		Assert.Null(player.PlayEffect("Clink", Vector3.zero));
	}

	[Fact]
	public void LookingAtATableShowsItsTimeTheGlobeSpinsAndTheFocusFollows()
	{
		GameObject timer = Host.Find("Customer1 Timer");
		Transform globe = Host.Find("Globe").transform, camera = Camera.main.transform;
		Run("space", "wait 5");
		Assert.False(timer.activeInHierarchy);

		Run("mouse 889 294", "wait 1");
		Assert.True(timer.activeInHierarchy);
		Assert.Equal("0:59", timer.GetComponent<Text>().text);

		Run("mouse 640 360", "wait 10");
		Assert.False(timer.activeInHierarchy);
		Assert.Equal(36.0f, globe.rotation.eulerAngles.y, 1);
		// The expected focal length is worked out from the camera's z at this moment, so it holds
		// wherever the player has walked to.
		Assert.Equal(12.0f - 0.5f - camera.position.z + 0.3f, Object.FindObjectOfType<DepthOfFieldScatter>().focalLength, 1);
	}

	[Fact]
	public void TheTrayTakesTheShortWayAcrossZeroDegrees()
	{
		var tray = Object.FindObjectOfType<TrayController>();
		Run("space", "move Player 20 0 0", "d 8", "wait 2");
		Assert.True(Field<Vector3>(tray, "m_Rotation").z < 0.0f);

		Run("wait 50");
		// Adding 360 and taking the remainder maps a negative angle into 0..360, so -14.4 becomes
		// 345.6. The tray stayed on the negative side of zero.
		Assert.Equal(345.6f, (Field<Vector3>(tray, "m_Rotation").z + 360.0f) % 360.0f, 1);
		Assert.Equal(GameManager.State.Playing, Object.FindObjectOfType<GameManager>().GetState());
	}

	[Fact]
	public void ACustomersTimeFactorAndTimeTextStopAtTheirBounds()
	{
		var customer = Host.Find("Customer1").GetComponent<DeliveryPoint>();
		var text = Host.Find("Customer1 Timer").GetComponent<Text>();
		Assert.Equal(1.0f, customer.GetTimeScoreFactor());
		Assert.Equal("1:00", text.text);

		Run("space", "mouse 889 294");
		// 75 seconds is past the one minute the text started at, so both the factor and the text
		// must stop at zero.
		Scenes.Set(customer, "m_TimeElapsed", 75.0f);
		Run("wait 2");

		Assert.Equal(0.0f, customer.GetTimeScoreFactor());
		Assert.Equal("0:00", text.text);
		Assert.False(customer.GetIsActive());
	}

	[Fact]
	public void OvrMathCopiesIntoUnityTypes()
	{
		var matrix = new Ovr.Matrix4f { m = new float[4, 4] };
		matrix.m[1, 2] = 5;
		matrix.m[2, 1] = 7;
		Matrix4x4 copy = matrix.ToMatrix4x4();

		// Different values at [1,2] and [2,1] make a copy with rows and columns swapped fail.
		Assert.Equal(5, copy[1, 2]);
		Assert.Equal(7, copy[2, 1]);
		Assert.Equal(new Vector2(3, 4), new Ovr.Sizei { w = 3, h = 4 }.ToVector2());
		Assert.Equal(new Vector2(5, 6), new Ovr.Vector2i { x = 5, y = 6 }.ToVector2());
		Assert.Equal(new Vector2(0.5f, 1.5f), new Ovr.Vector2f { x = 0.5f, y = 1.5f }.ToVector2());
	}

	[Fact]
	public void OvrVectorsQuaternionsAndPosesFlipToLeftHandedUnlessSwitchedOff()
	{
		var pose = new Ovr.Posef { Position = new Ovr.Vector3f { x = 1, y = 2, z = 3 }, Orientation = new Ovr.Quatf { x = 0.1f, y = 0.2f, z = 0.3f, w = 0.9f } };

		// Only z of a position is negated, and only x and y of a quaternion; ToPose(false) keeps
		// all of them.
		Assert.Equal(new Vector3(1, 2, -3), pose.Position.ToVector3());
		Assert.Equal(new Quaternion(-0.1f, -0.2f, 0.3f, 0.9f), pose.Orientation.ToQuaternion());
		OVRPose flipped = pose.ToPose(), kept = pose.ToPose(false);
		Assert.Equal(new Vector3(1, 2, -3), flipped.position);
		Assert.Equal(new Quaternion(-0.1f, -0.2f, 0.3f, 0.9f), flipped.orientation);
		Assert.Equal(new Vector3(1, 2, 3), kept.position);
		Assert.Equal(new Quaternion(0.1f, 0.2f, 0.3f, 0.9f), kept.orientation);
	}
}
