/*
 * Drives whole runs through the start program's Do commands (wait, tap, hold, release, click,
 * show), whose returned text also carries sounds, haptics and ad or leaderboard results. The tests
 * go from the menu into a run, steer the runner, carry coins and gifts to the hole, and get
 * stamped by legs. They then follow the revive offer and the end panel. StartRun, LegsAt, RunTo
 * and StampedWithRevive set up the state each case needs.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>From the start to the end panel, through the start program's commands.</summary>
public class RunTests : GameTest
{
	[Fact]
	public void TheStartLoadsProgressPlacesTheRunnerAndShowsTheMenu()
	{
		Saved("Coin=50", "HighScore=7", "CurrentCharId=\"021\"", "Characters=001,True;021,True");
		Start();
		Assert.Equal(GameState.MenuReady, Game.mGameState);
		// After a second, the state line reads GameReady, though MenuReady was asserted right
		// after Start.
		string shown = Do("wait 1", "show");

		Assert.Contains("state GameReady theme ThemeChristmas coins 50 score 0 best 7", shown);
		Assert.Contains("[MenuPanel] buttons: ShowNewCharTip", shown);
		Assert.Equal("Player021(Clone)", Game.mPlayer.name);
		// Compared as strings, so the float position matches Vector3's rounded text form.
		Assert.Equal(new Vector3(0, -4.8f, 0).ToString(), Game.mPlayer.transform.position.ToString());
		BlackFade fade = GameObject.Find("BlackFade").GetComponent<BlackFade>();
		// Its background is off once the fade has run.
		Assert.False(fade.spiteBg.gameObject.activeSelf);
	}

	[Fact]
	public void ATapStartsARunWithTheTutorialLegsAndAPickup()
	{
		Start();
		// A tap made at once is ignored; after half a second, the next tap starts the run.
		Do("tap");
		Assert.Equal(GameState.MenuReady, Game.mGameState);

		string said = Do("wait 0.5", "tap", "wait 4");
		Assert.Contains("sound tapStartSound", said);
		Assert.Equal(GameState.GameRun, Game.mGameState);
		Assert.True(Shown(Game.gamePanel) && Game.gamePanel.mTutorialObj.activeSelf && !Shown(Game.menuPanel));
		Assert.Equal("0", Game.gamePanel.mScoreLabel.text);
		Assert.Single(Session.Active<BodyMove>());
		// Exactly one pickup, either a coin or a gift.
		Assert.Single(Session.Active<Coin>().Cast<Component>().Concat(Session.Active<Gift>()));
	}

	[Fact]
	public void TheTurnButtonsPushTheRunnerUpToItsTopSpeedAndTurnIt()
	{
		StartRun();
		Do("hold right", "wait 1");
		Rigidbody2D body = Game.mPlayer.GetComponent<Rigidbody2D>();
		// Top speed is about 5, and it is reached within the second the button is held.
		Assert.InRange(body.velocity.x, 4.8f, 5f);
		Assert.True(PlayerX > 3);

		Do("hold left");
		// Pressing left while right is still held does not turn the runner.
		Assert.True(Game.mPlayer.facingRight);
		Do("release right", "hold left", "wait 1");
		Assert.False(Game.mPlayer.facingRight);
		// Turning flips the sprite through a negative x scale.
		Assert.True(Game.mPlayer.transform.localScale.x < 0);
		Assert.InRange(body.velocity.x, -5f, -4.8f);
	}

	[Fact]
	public void PushingIntoAFootSwitchesTheSkinByTheLegsName()
	{
		StartRun();
		Do("wait 2.5");
		// Legs019's right foot stays planted 5 ahead while its left foot takes the first step.
		Object.Instantiate(LegManager.Instance.legs[0], new Vector3(PlayerX + 10, 0, 0), Quaternion.identity);
		float foot = PlayerX + 5;
		Do("hold right", "wait 1");

		// Touching a Legs019 foot switches the animator to the fourth skin.
		Assert.Same(Game.mPlayer.GetComponent<SwitchSkins>().skins[3], Game.mPlayer.GetComponent<Animator>().runtimeAnimatorController);
		Assert.Equal(GameState.GameRun, Game.mGameState);
		// The runner stops about 2 short of the planted foot, and the run goes on.
		Assert.InRange(PlayerX, foot - 2.1f, foot - 1.9f);
	}

	[Fact]
	public void LegsComeFromBothSidesStampAndLeave()
	{
		StartRun(legDelay: 3);
		Do("wait 8");
		BodyMove first = Session.Active<BodyMove>().First();
		string said = Do("wait 8");

		Assert.Contains(Session.Active<BodyMove>(), b => b.isLeft);
		Assert.Contains(Session.Active<BodyMove>(), b => !b.isLeft);
		Assert.Contains("sound footStepSound", said);
		Assert.Contains("haptic LightImpact", said);
		// Each stamp shakes the camera with a spread of 0.05.
		Assert.Equal(0.05f, CamShake.cs.spread);
		Assert.NotNull(Find<Transform>("Dust(Clone)"));
		Assert.True(Game.gamePanel.mLegSpeedSlider.sliderValue > 0);
		Do("wait 30");
		// A destroyed Unity object compares as false, so this shows the first legs have left.
		Assert.False(first);
	}

	[Fact]
	public void ACoinCarriedIntoTheHoleScoresAndAnotherDrops()
	{
		StartRun();
		Do("wait 3");
		Coin coin = Find<Coin>();
		RunTo(coin.transform.position.x);
		Do("wait 0.3");
		// Touching the coin attaches it to the runner.
		Assert.True(coin.isAttach);
		RunTo(0);
		Do("wait 1.5");

		// Delivered at x 0, the coin is destroyed and adds one to score and coins, and a new coin
		// drops.
		Assert.False(coin);
		Assert.Equal(1, GameManager.Score);
		Assert.Equal(1, GameManager.Coin);
		Assert.Equal("1", Game.coinLabel.text);
		Assert.NotNull(Find<Coin>());
	}

	[Fact]
	public void ACaughtGiftPaysThreeCoins()
	{
		StartRun();
		Object.Instantiate(PickupManager.Instance.pickupGift, new Vector3(5, 2, 1), Quaternion.identity);
		Do("wait 2");
		string said = RunTo(5) + Do("wait 0.3") + RunTo(0) + Do("wait 1");

		Assert.Contains("sound coinGetSound", said);
		Assert.Contains("sound coinInHoleSound", said);
		Assert.Equal(1, GameManager.Score);
		// A gift scores one point like a coin but pays three coins.
		Assert.Equal(3, GameManager.Coin);
	}

	[Fact]
	public void APickupCarriedOffTheScreenIsReplaced()
	{
		StartRun();
		Do("wait 3");
		Coin coin = Find<Coin>();
		RunTo(coin.transform.position.x);
		// Carried 22 out on its own side, the coin leaves the screen.
		RunTo(coin.transform.position.x > 0 ? 22 : -22);
		Do("wait 1");

		Assert.False(coin);
		Assert.NotNull(Find<Coin>());
		// The coin is replaced without scoring.
		Assert.Equal(0, GameManager.Score);
	}

	[Fact]
	public void AStampEndsTheRunWithBloodSoundAndVibration()
	{
		StartRun();
		LegsAt(PlayerX);
		string said = Do("wait 0.1");

		Assert.Contains("sound playerDieSound", said);
		Assert.Contains("vibrate", said);
		Assert.NotNull(Find<Transform>("Blood(Clone)"));
		// The runner is destroyed at once; the end panel shows within 0.4 seconds.
		Assert.False(Game.mPlayer);
		Do("wait 0.3");
		Assert.Equal(GameState.GameFail, Game.mGameState);
		Assert.True(Shown(Game.endPanel));
	}

	/// <summary>
	/// A best of 10 and a score of 3 make the runner eligible for the revive offer.
	/// </summary>
	void StampedWithRevive()
	{
		Saved("HighScore=10");
		StartRun();
		Game.AddScore(3);
		LegsAt(PlayerX);
		Do("wait 0.5");
	}

	[Fact]
	public void TheReviveOfferRunsOutIntoGameOver()
	{
		StampedWithRevive();
		Assert.True(Shown(Game.revivePanel));
		Assert.False(Game.mPlayer.gameObject.activeSelf);
		Do("wait 2.5");
		// Three seconds after the stamp, the countdown is about half way; by six seconds the offer
		// closes into the end panel.
		Assert.InRange(Game.revivePanel.reviveSlider.sliderValue, 0.4f, 0.6f);
		Do("wait 3");

		Assert.False(Shown(Game.revivePanel));
		Assert.True(Shown(Game.endPanel));
	}

	[Fact]
	public void ReviveBringsTheRunnerBackBlinkingForThreeSeconds()
	{
		StampedWithRevive();
		string said = Do("click RevivePanel/BtnRevive", "wait 0.05");

		Assert.Contains("ad video intervalrevive: watched", said);
		Assert.False(Shown(Game.revivePanel));
		Assert.True(Game.mPlayer.gameObject.activeSelf && Game.hasRevive);
		SpriteRenderer look = Game.mPlayer.GetComponent<SpriteRenderer>();
		bool blinked = false;
		// Thirty samples 0.02 apart cover 0.6 seconds, catching any frame with the sprite hidden.
		for (int i = 0; i < 30; i++)
		{
			Do("wait 0.02");
			blinked |= !look.enabled;
		}
		Assert.True(blinked);
		Do("wait 3.5");
		Assert.True(look.enabled);
		Assert.Equal(GameState.GameRun, Game.mGameState);
	}

	[Fact]
	public void ARunnerIsRevivedOnceAtMost()
	{
		StampedWithRevive();
		// Waiting out the 3.5 seconds ends the blinking before the second stamp.
		Do("click RevivePanel/BtnRevive", "wait 3.5");
		LegsAt(PlayerX);
		Do("wait 0.5");

		Assert.False(Shown(Game.revivePanel));
		Assert.True(Shown(Game.endPanel));
	}

	[Fact]
	public void NoReviveWithoutABestOrThreePoints()
	{
		Saved("HighScore=10");
		StartRun();
		// A score of 2 is under both 3 and the best of 10, so no offer appears.
		Game.AddScore(2);
		LegsAt(PlayerX);
		Do("wait 0.5");

		Assert.False(Shown(Game.revivePanel));
		Assert.True(Shown(Game.endPanel));
	}

	[Fact]
	public void SkipEndsTheRun()
	{
		StampedWithRevive();
		Do("click RevivePanel/BtnSkip");

		Assert.Equal(GameState.GameFail, Game.mGameState);
		Assert.True(Shown(Game.endPanel));
	}

	[Fact]
	public void TheEndPanelSavesANewBestAndCelebratesItFirst()
	{
		Saved("Coin=250");
		StartRun();
		Game.AddScore(6);
		LegsAt(PlayerX);
		string said = Do("wait 1");

		// With no saved best, 6 becomes the best.
		Assert.Equal(6, PlayerPrefs.GetInt("HighScore"));
		Assert.Contains("sound newScoreSound", said);
		// The new-best anchor comes first; the normal end anchor follows after about three
		// seconds.
		Assert.True(Game.endPanel.topScoreAnchor.activeSelf && !Game.endPanel.endAnchor.activeSelf);
		Assert.Equal("6", Game.endPanel.topScorelabel.text);
		said = Do("wait 3", "show");
		Assert.Contains("endAnchor/scoreLabel \"6\", endAnchor/highscoreLabel \"最高分 6\"", said);
		Assert.Contains("bannerGift/giftLable \"Free Gift\"", said);
		Assert.Contains("bannerPrize/prizeLable", said);
		Assert.Contains("sound bannerSound", said);
		Assert.Contains("leaderboard: not signed in", Do("click EndPanel/ButtonRank"));
		Do("click EndPanel/ButtonShare", "click EndPanel/RemoveAds");
		// The share and remove-ads clicks leave the 250 coins untouched.
		Assert.Equal(250, GameManager.Coin);
	}

	[Fact]
	public void TheGiftBannerCountsTheMinutesLeftAndTheButtonsLeadOn()
	{
		Saved("TotalSpinsCount=\"5\"", "LastFreeSpinDate=" + System.DateTime.Now.AddMinutes(-1).ToFileTimeUtc());
		StartRun();
		Game.GameOver();
		Do("wait 1");

		// Five spins wait 180 minutes; one minute has passed, so 179 are shown.
		Assert.Equal("距离获取礼包还有179分钟", Game.endPanel.giftLable.text);
		Assert.False(Game.endPanel.giftButton.activeSelf);
		Assert.False(Game.endPanel.bannerPrize.activeSelf);
		// The gift button is hidden while the wait runs, so the click finds nothing.
		Assert.Contains("no active widget", Do("click EndPanel/ButtonGift"));
		GameManager before = Game;
		Do("click EndPanel/BtnGameReplay");
		// Replay makes a new GameManager, back at the menu.
		Assert.NotSame(before, Game);
		Assert.True(Shown(Game.menuPanel));
		Assert.Equal(GameState.MenuReady, Game.mGameState);
	}
}
