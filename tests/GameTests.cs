/*
 * Plays the game scene from the menu through Run commands and checks game and delivery states,
 * control locking, positions, score, tips, the win and lose screens and printed output. The lookup
 * properties query the scene on every use, so after a restart or reload they return the current
 * objects and not destroyed ones.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
	GameManager Manager { get { return Object.FindObjectOfType<GameManager>(); } }
	DeliveryItemManager Delivery { get { return Object.FindObjectOfType<DeliveryItemManager>(); } }
	List<DeliveryItem> Items { get { return Field<List<DeliveryItem>>(Delivery, "m_DeliveryItemList"); } }
	Transform Player { get { return Host.Find("Player").transform; } }

	public GameTests() { Run("click Start", "wait 30"); }

	[Fact]
	public void TheIntroShowsUntilSpaceStartsPlay()
	{
		Run("wait 10");
		Assert.Equal(GameManager.State.PreGame, Manager.GetState());
		Assert.Contains("[gui] Deliver food", Output);
		Assert.Equal(0.0f, Player.position.z);

		Run("space", "wait 10");

		Assert.Equal(GameManager.State.Playing, Manager.GetState());
		// GUI.Show prints "(none)" when a frame draws no labels, so the last [gui] line shows the
		// intro has gone.
		Assert.EndsWith("[gui] (none)", Output.Split('\n').Last(l => l.StartsWith("[gui]")).Trim());
		Assert.True(Player.position.z > 0.0f);
	}

	[Fact]
	public void RRestartsRetryReloadsAndQuitGoesToTheMenu()
	{
		Run("space", "r", "wait 1");
		Assert.Equal(GameManager.State.PreGame, Manager.GetState());

		Run("space", "click Retry", "wait 1");
		Assert.Equal(GameManager.State.PreGame, Manager.GetState());

		Run("click Quit", "wait 1");
		Assert.Equal(0, Application.loadedLevel);
		Assert.NotNull(Object.FindObjectOfType<MenuControl>());
	}

	[Fact]
	public void TiltingTheTrayPastItsLimitEndsTheGameAndDropsTheTray()
	{
		Transform tray = Host.Find("Tray").transform;
		Run("space", "w 10", "wait 30");
		// An up.z above 0.2 shows the tray tipped forward without ending the game; 20 more frames
		// of w then pass the limit.
		Assert.True(tray.up.z > 0.2f);
		Assert.Equal(GameManager.State.Playing, Manager.GetState());

		Run("w 20", "wait 1");

		Assert.Equal(GameManager.State.GameOver, Manager.GetState());
		// Once the tray is not kinematic, the physics step applies gravity, so its height must
		// drop over the next ten frames.
		Assert.False(tray.GetComponent<Rigidbody>().isKinematic);
		float height = tray.position.y;
		Run("wait 10");
		Assert.True(tray.position.y < height);
	}

	[Fact]
	public void ThePlayerWalksFasterWhenTiltedForwardAndTurnsWithTheSidewaysTilt()
	{
		Run("space", "move Player 20 0 0", "wait 50");
		float start = Player.position.z;
		Run("wait 50");
		float level = Player.position.z - start;
		Run("w 10", "wait 50");
		start = Player.position.z;
		Run("wait 50");
		Assert.True(Player.position.z - start > level * 1.2f);

		Run("d 8", "wait 50");
		float right = Player.rotation.eulerAngles.y;
		// Turning right gives a yaw between 10 and 90 degrees, and the stronger left tilt
		// afterwards must bring it back down.
		Assert.InRange(right, 10.0f, 90.0f);
		Run("a 16", "wait 50");
		Assert.True(Player.rotation.eulerAngles.y < right);
	}

	[Fact]
	public void TheKitchenLocksThePlayerLowersAndRaisesTheFunnelAndFillsTheTray()
	{
		Transform funnel = Host.Find("Funnel").transform;
		Run("space", "move Player 0 0 3", "wait 25");
		Assert.Equal(DeliveryItemManager.State.FillingTray, Delivery.GetState());
		Assert.False(Manager.IsControlAllowed());
		// Mid-descent the funnel lies between its raised height of 3.0 and its low height of 1.5,
		// both checked later in this test.
		Assert.InRange(funnel.position.y, 1.6f, 2.9f);

		Run("wait 30");
		Assert.Equal(new[] { "Burger", "Soda" }, Items.Select(i => i.name));
		Assert.Equal(1.5f, funnel.position.y, 2);
		Assert.Equal(3.4f, Player.position.z, 2);

		Run("wait 75");
		Assert.Equal(DeliveryItemManager.State.Delivering, Delivery.GetState());
		Assert.Equal(3.0f, funnel.position.y, 2);
		Assert.True(Manager.IsControlAllowed());
	}

	[Fact]
	public void ADeliveryScoresTheFoodWithItsTimeFactorGivesTipsAndTheKitchenCashesThem()
	{
		Run("space");
		FillTray();
		float factor = Get<DeliveryPoint>("Customer1").GetTimeScoreFactor();

		Run("move Player 3 0 6", "wait 1");

		// For example, a time factor of 0.5 gives a score of (int)(80 * 1.5) = 120 and (int)(0.5 *
		// 3 + 0.5) = 2 tips; a factor of 1 gives 160 and 3.
		Assert.Equal((int)(80 * (1.0f + factor)), Manager.m_Score);
		Assert.Equal(DeliveryItemManager.State.GivingTip, Delivery.GetState());
		Assert.Equal((int)(factor * 3 + 0.5f), Items.Count);
		Assert.All(Items, i => Assert.Contains(i.name, new[] { "Coin(Clone)", "Bill(Clone)" }));
		Assert.True(Get<DeliveryPoint>("Customer1").m_HasBeenDeliveredTo);
		Assert.False(Manager.IsControlAllowed());

		Run("wait 80");
		Assert.Equal(DeliveryItemManager.State.Returning, Delivery.GetState());
		// The tips' values are summed before the player returns to the kitchen at z 3, which must
		// add exactly that sum to the score.
		int tips = Items.Sum(i => i.m_ScoreValue), score = Manager.m_Score;
		Run("move Player 0 0 3", "wait 1");
		Assert.Equal(score + tips, Manager.m_Score);
		Assert.Contains("[sound] CashGained", Output);
	}

	[Fact]
	public void AFoodItemBreaksBelowTheTray()
	{
		Run("space");
		FillTray();
		DeliveryItem burger = Items[0];

		// A y of 0.4 puts the burger below the tray, where it breaks; the soda remains, so play
		// goes on.
		Run("move Burger 0 0.4 4", "wait 1");

		Assert.True(burger == null);
		Assert.Single(Items);
		Assert.Contains("[sound] Break", Output);
		Assert.Equal(GameManager.State.Playing, Manager.GetState());
	}

	[Fact]
	public void LosingAllTheFoodOrLettingACustomerWaitTooLongLosesAndServingEveryCustomerWinsWithTheSalaryShown()
	{
		Run("space");
		FillTray();
		// Moving both items to y 0 loses all the food, which ends the game with a salary of 0.
		Run("move Burger 0 0 4", "move Soda 0 0 4", "wait 2");
		Assert.Equal(GameManager.State.GameOver, Manager.GetState());
		Assert.True(Get<Animator>("LoseFrame").enabled);
		Assert.Equal("<b>Salary:</b> €0", Get<Text>("ScoreScreenText").text);

		Run("r", "wait 1", "space");
		FillTray();
		// Serving the table at (3, 0, 6) and then the one at (-3, 0, 6) serves every customer,
		// which wins.
		Run("move Player 3 0 6", "wait 80");
		FillTray();
		Run("move Player -3 0 6", "wait 1");
		Assert.Equal(GameManager.State.GameOver, Manager.GetState());
		Assert.True(Get<Animator>("WinFrame").enabled);
		Assert.True(Get<Canvas>("Winlose").enabled);
		Assert.Equal("<b>Salary:</b> €" + Manager.m_Score, Get<Text>("ScoreScreenText").text);

		// 3001 frames of 0.02 s make 60.02 s, just past the one-minute wait, with the player moved
		// away to x 20.
		Run("r", "wait 1", "space", "move Player 20 0 0", "wait 3001");
		Assert.Equal(GameManager.State.GameOver, Manager.GetState());
		Assert.True(Get<Animator>("LoseFrame").enabled);
		Assert.False(Get<Animator>("WinFrame").enabled);
	}

	[Fact]
	public void TheScoreTextFollowsTheScore()
	{
		Manager.AddScore(25);
		// One frame lets the score text catch up with AddScore.
		Run("wait 1");

		Assert.Equal("25", Get<Text>("ScoreText").text);
	}
}
