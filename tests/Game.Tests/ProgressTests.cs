/*
 * Checks how GameManager loads and saves progress in PlayerPrefs: unlocked characters, coins and
 * settings, and the free-gift wait, which is kept as a spin count plus a file-time date. Each test
 * seeds prefs with Saved before Start. It then reads back both GameManager's values and what was
 * written to PlayerPrefs.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The saved-progress rules that the game rests on, through GameManager.</summary>
public class ProgressTests : GameTest
{
	[Fact]
	public void LoadDataLetsSavedUnlocksAndSettingsOverrideTheDefaults()
	{
		// Only 001 and 021 are saved as unlocked; 025 is saved but locked, and 022 is not saved at
		// all.
		Saved("Characters=001,True;021,True;025,False", "Coin=30", "SoundOff=1", "Vibrate=0", "BatterySave=1");
		Start();

		Assert.True(Game.IsUnLockById("021"));
		Assert.False(Game.IsUnLockById("022"));
		// Two: 001 and 021; the locked 025 and the unsaved 022 are not counted.
		Assert.Equal(2, Game.GetUnlockCharacterNum());
		Assert.Equal(30, GameManager.Coin);
		Assert.True(GameManager.SoundOff && GameManager.BatterySave && !GameManager.Vibrate);
		// SoundOff=1 shows up as a muted listener, not only as the flag.
		Assert.Equal(0, AudioListener.volume);
		// Written straight back with every character, the ones saved and the ones only in the scene.
		string saved = PlayerPrefs.GetString("Characters");
		Assert.Contains("021,True", saved);
		Assert.Contains("022,False", saved);
		// Entries are joined with ';' and there is no separator after the last one.
		Assert.False(saved.EndsWith(";"));
	}

	[Fact]
	public void AnUnlockIsSavedAndCounted()
	{
		Start();
		Game.UnLockCharacterById("023");

		Assert.True(Game.IsUnLockById("023"));
		// With nothing saved, one character already counts, so 023 brings the total to two.
		Assert.Equal(2, Game.GetUnlockCharacterNum());
		Assert.Contains("023,True", PlayerPrefs.GetString("Characters"));
	}

	[Fact]
	public void WithNoSpinSavedTheGiftIsReadyUntilTheSecondSpin()
	{
		Start();
		Assert.Equal(TimeSpan.Zero, Game.GetTimeToNextSpin());

		// Set after Start, so the next call reads the new count without a reload.
		PlayerPrefs.SetString("TotalSpinsCount", "2");
		// The call itself counts a spin and stamps a date, as the next two asserts show.
		Assert.Equal(TimeSpan.FromMinutes(359), Game.GetTimeToNextSpin());
		Assert.Equal("3", PlayerPrefs.GetString("TotalSpinsCount"));
		Assert.NotEqual(string.Empty, PlayerPrefs.GetString("LastFreeSpinDate"));
	}

	[Fact]
	public void ASavedDateThatDoesNotParseRestartsTheWait()
	{
		Saved("LastFreeSpinDate=yesterday");
		Start();

		// An unparsable date is replaced, and the count restarts at 1.
		Assert.Equal(TimeSpan.FromMinutes(359), Game.GetTimeToNextSpin());
		Assert.Equal("1", PlayerPrefs.GetString("TotalSpinsCount"));
	}

	[Fact]
	public void AClockMovedBackRestartsTheWaitFromNow()
	{
		Saved("LastFreeSpinDate=" + DateTime.Now.AddDays(1).ToFileTimeUtc());
		Start();

		// A saved time a day ahead gives only the first three-minute wait, not a negative one.
		Assert.Equal(TimeSpan.FromMinutes(3), Game.GetTimeToNextSpin());
		long restarted = long.Parse(PlayerPrefs.GetString("LastFreeSpinDate"));
		Assert.True(DateTime.FromFileTimeUtc(restarted) <= DateTime.Now);
	}

	/// <summary>Each wait, with the clock's time zone ahead of UTC, behind it, or UTC itself.</summary>
	[Theory]
	[InlineData(1, 3, "Asia/Shanghai")]
	[InlineData(2, 6, "America/New_York")]
	[InlineData(3, 30, "UTC")]
	[InlineData(4, 60, "UTC")]
	[InlineData(5, 180, "UTC")]
	[InlineData(6, 360, "UTC")]
	public void TheWaitGrowsWithTheSpinsTaken(int spins, int minutes, string zone)
	{
		string was = Environment.GetEnvironmentVariable("TZ");
		Environment.SetEnvironmentVariable("TZ", zone);
		// TimeZoneInfo caches the local zone, so it is cleared here for TZ to take effect, and
		// cleared again in finally to undo it.
		TimeZoneInfo.ClearCachedData();
		try
		{
			// The last spin is a minute old, so with five spins (180 minutes) the wait left should
			// be 179.
			Saved("TotalSpinsCount=\"" + spins + "\"", "LastFreeSpinDate=" + DateTime.Now.AddMinutes(-1).ToFileTimeUtc());
			Start();

			TimeSpan left = Game.GetTimeToNextSpin();
			// The band of ±0.01 minute absorbs the time that passes between seeding and asking.
			Assert.InRange(left.TotalMinutes, minutes - 1.01, minutes - 0.99);
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", was);
			TimeZoneInfo.ClearCachedData();
		}
	}
}
