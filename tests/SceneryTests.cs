/*
 * Exercises the game scene's scenery, reached by the constructor clicking Start and waiting 30
 * steps. It covers the fish's bounded swim, the turning fan, the camera-tracking cap and timers,
 * the falling windows, the ragdoll and the F key. Sounds and prints are checked through the
 * captured Output log.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class SceneryTests : Play
{
	public SceneryTests() { Run("click Start", "wait 30"); }

	static float Apart(Vector3 a_Left, Vector3 a_Right) { return Vector3.Distance(a_Left, a_Right); }

	[Fact]
	public void FishSwimInsideTheirBox()
	{
		Transform fish = Host.Find("Fish").transform;
		Vector3 start = fish.position;
		// Twenty checks, 25 waits apart, keep the fish within x -6..-5, y 1..2 and z 8..9, and the
		// fish must have moved by the end.
		for (int i = 0; i < 20; ++i)
		{
			Run("wait 25");
			Assert.InRange(fish.position.x, -6.0f, -5.0f);
			Assert.InRange(fish.position.y, 1.0f, 2.0f);
			Assert.InRange(fish.position.z, 8.0f, 9.0f);
		}
		Assert.True(Apart(start, fish.position) > 0.0f);

		// Moved to x -4, past the box, the fish is back at x -5 one wait later.
		Run("move Fish -4 1.5 8.5", "wait 1");
		Assert.Equal(-5.0f, fish.position.x);
	}

	[Fact]
	public void TheFanTurnsTheCapFollowsTheCameraAndTimersFaceIt()
	{
		Transform fan = Host.Find("Fan").transform, camera = Host.Find("Main Camera").transform;
		Transform cap = Host.Find("Cap").transform, timer = Host.Find("Customer1 Timer").transform;
		float yaw = fan.rotation.eulerAngles.y;

		Run("w 10", "d 10", "wait 30");

		// Adding 360 before the modulo wraps the yaw change into 0..360, so a yaw going from 300
		// to 30 gives (30-300+360)%360 = 90.
		Assert.Equal(90.0f, (fan.rotation.eulerAngles.y - yaw + 360.0f) % 360.0f, 1);
		Assert.True(Apart(camera.up, Vector3.up) > 0.1f);
		Assert.True(Apart(cap.position, camera.position) < 1e-4f && Apart(cap.up, camera.up) < 1e-4f);
		Assert.True(Apart(timer.forward, camera.forward) < 1e-3f && Apart(timer.up, camera.up) < 1e-3f);
	}

	[Fact]
	public void WindowsFallAroundTheirTurnedPlayerHitTheStreetAndBreak()
	{
		WindowEffect window = null;
		// The window may not exist yet, so one wait is run at a time, up to 200.
		for (int i = 0; i < 200 && window == null; ++i)
		{
			Run("wait 1");
			window = Object.FindObjectOfType<WindowEffect>();
		}

		Assert.Equal(12.0f, window.transform.position.x, 2);
		Assert.InRange(window.transform.position.z, 4.0f, 8.0f);
		Assert.InRange(window.transform.position.y, 7.0f, 8.0f);
		Run("wait 80");
		Assert.False(window.gameObject.activeSelf);
		Assert.Contains("[sound] WindowHit", Output);
		Assert.Contains("[sound] WindowBreak", Output);
	}

	[Fact]
	public void ARagdollGoesLimpWhenTouchedAndTwitches()
	{
		Rigidbody arm = Host.Find("Ragdoll Arm").GetComponent<Rigidbody>(), leg = Host.Find("Ragdoll Leg").GetComponent<Rigidbody>();
		Run("wait 100");
		Assert.True(arm.isKinematic && leg.isKinematic);

		Run("move Ragdoll 0 1 0.6", "wait 1");
		Assert.False(arm.isKinematic || leg.isKinematic);
		Run("wait 100");
		// Once limp, the arm keeps moving sideways, the leg's x velocity stays zero and the leg
		// falls below y 0.
		Assert.True(arm.velocity.x != 0.0f && leg.velocity.x == 0.0f);
		Assert.True(leg.transform.position.y < 0.0f);
	}

	[Fact]
	public void FThrowsTheGuestUpWithAClip()
	{
		Rigidbody person = Host.Find("Person").GetComponent<Rigidbody>();
		float before = person.velocity.y;

		Run("f");

		Assert.True(person.velocity.y - before > 6.0f);
		Assert.Contains("[print] Boom!", Output);
		Assert.Contains(person.audio.clip.name, new[] { "Male", "Female" });
		Assert.Contains("[sound] " + person.audio.clip.name, Output);
		Assert.InRange(person.audio.pitch, 0.75f, 1.0f);
	}
}
