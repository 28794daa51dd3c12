/*
 * Checks the run's rules through GameManager and LegManager: when the score label pulses, which
 * theme a character or game count picks, and how leg spawning speeds up during a run and stops
 * changing after it.
 */
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The rules that the run rests on: score, theme and the pace of the legs.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ANewBestPastFivePlaysTheScoreTweenOncePerRun()
	{
		Saved("HighScore=3");
		StartRun();
		TweenScale pulse = Game.gamePanel.mScoreLabel.GetComponent<TweenScale>();
		Game.AddScore(5);
		// 5 beats the best of 3 but is not past five, so there is no pulse yet.
		Assert.False(pulse.enabled);
		Game.AddScore(1);
		Assert.True(pulse.enabled);
		Assert.Equal("6", Game.gamePanel.mScoreLabel.text);

		// Turned off by hand, so a second trigger in this run would show.
		pulse.enabled = false;
		Game.AddScore(1);
		Assert.False(pulse.enabled);
		// A new run resets the once-per-run flag; with a best of 10, the pulse waits for 11, which
		// is past both five and the best.
		Game.StartGame();
		GameManager.HighScore = 10;
		Game.AddScore(6);
		Assert.False(pulse.enabled);
		Game.AddScore(5);
		Assert.True(pulse.enabled);
	}

	[Theory]
	[InlineData("021", 0, "ThemeChristmas")]
	[InlineData("022", 0, "ThemeDesert")]
	[InlineData("023", 0, "ThemeBeach1 ThemeBeach2")]
	[InlineData("025", 0, "ThemeFootBall")]
	[InlineData("001", 0, "ThemeCyan")]
	[InlineData("001", 1, "ThemeDeelight ThemeCyan ThemeChristmas ThemeDesert ThemeBeach1 ThemeBeach2")]
	public void TheCharacterOrTheGameCountPicksTheTheme(string character, int gameCount, string themes)
	{
		Saved("CurrentCharId=\"" + character + "\"", "Characters=" + character + ",True");
		Start(gameCount: gameCount);

		// Contains rather than Equal, because game count 1 and the beach character may pick any of
		// several themes.
		Assert.Contains(Game.mGameTheme.ToString(), themes.Split(' '));
	}

	[Fact]
	public void LegsComeFasterAndStepQuickerOnlyWhileARunIsOn()
	{
		StartRun(legDelay: 3);
		// Without colliders and gravity, the runner can't be stamped or fall, so it lasts the full
		// minute.
		foreach (BoxCollider2D c in Game.mPlayer.GetComponents<BoxCollider2D>()) c.enabled = false;
		Game.mPlayer.GetComponent<Rigidbody2D>().gravityScale = 0;
		LegManager legs = LegManager.Instance;
		Do("wait 20");
		Assert.True(legs.spawnTime < 5);
		Do("wait 40");
		// By 60 seconds, the spawn interval has reached its floor of 2.5.
		Assert.Equal(2.5f, legs.spawnTime);
		float step = legs.legStepSecond;
		Assert.True(step < 1.7f);

		Game.GameOver();
		var walking = Session.Active<BodyMove>().ToList();
		Do("wait 20");
		Assert.Equal(step, legs.legStepSecond);
		// After GameOver, the step time is frozen, yet new legs still appear.
		Assert.Contains(Session.Active<BodyMove>(), b => !walking.Contains(b));
	}
}
