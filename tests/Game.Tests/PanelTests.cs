/*
 * Tests drive the menu, end, gift, prize, character, settings, pause and recording panels by
 * clicking named buttons through Do. They then check coins, unlocks, PlayerPrefs, label texts,
 * sprite names and which panel is shown. EndPanelWith, Swipe and Drawn share the steps of reaching
 * the end panel, stepping the character carousel and reading a prize draw. RunProgram instead
 * feeds a whole command script to Program.Main, so saved progress can be checked across three
 * separate starts.
 */
using System;
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>The panels around a run, progress across a restart, and the themes.</summary>
public class PanelTests : GameTest
{
	/// <summary>
	/// Saves a coin count, starts a run, ends it at once and waits a second, so that the end
	/// panel's buttons can be clicked next.
	/// </summary>
	void EndPanelWith(int coins)
	{
		Saved("Coin=" + coins);
		StartRun();
		Game.GameOver();
		Do("wait 1");
	}

	[Fact]
	public void TheFirstGiftPaysTheDrawPriceTheAdPaysAgainAndTheWaitRestarts()
	{
		EndPanelWith(10);
		Do("click EndPanel/ButtonGift", "click GiftPanel/PrizeButton", "wait 1.5");

		// The first gift pays 200: 10 saved plus 200 gives 210, and the stage moves to 1 with
		// about three minutes to the next spin. The ad pays the same 200 again, so 210 + 200 =
		// 410, and the label then shows the doubled 400.
		Assert.Equal(210, GameManager.Coin);
		Assert.Equal("200", Game.giftPanel.giftLabel.text);
		Assert.Equal(1, PlayerPrefs.GetInt("PrizeStage"));
		Assert.InRange(Game.GetTimeToNextSpin().TotalMinutes, 2.9, 3);
		Assert.Contains("ad video intervaldoublecoin: watched", Do("click GiftPanel/ButtonAds"));
		Assert.Equal(410, GameManager.Coin);
		Assert.Equal("400", Game.giftPanel.giftLabel.text);
		Do("click GiftPanel/PlayButton");
		Assert.True(Shown(Game.endPanel));
		Assert.Equal("距离获取礼包还有3分钟", Game.endPanel.giftLable.text);
	}

	[Fact]
	public void LaterGiftsPayTwentyToFortyFour()
	{
		// With stage 1 already saved, a gift pays between 20 and 44 coins, starting from 0, and
		// moves the stage to 2.
		Saved("PrizeStage=1");
		EndPanelWith(0);
		Do("click EndPanel/ButtonGift", "click GiftPanel/PrizeButton", "wait 1.5");

		Assert.InRange(GameManager.Coin, 20, 44);
		Assert.Equal(2, PlayerPrefs.GetInt("PrizeStage"));
	}

	/// <summary>
	/// Each drag is followed by a second's wait so the carousel settles before the next one. A dx
	/// of -250 steps forward: from the start, one step gives Santa, two give Camel and five give
	/// Striker.
	/// </summary>
	void Swipe(int count, int dx)
	{
		for (int i = 0; i < count; i++) Do("drag " + dx, "wait 1");
	}

	/// <summary>
	/// The one Character shown under the prize box anchor; Single throws if the draw shows none or
	/// more than one.
	/// </summary>
	Character Drawn { get { return Game.prizePanel.prizeBoxAncthor.transform.GetComponentsInChildren<Character>().Single(); } }

	[Fact]
	public void ADrawUnlocksACharacterAndPlayRestartsWithIt()
	{
		EndPanelWith(450);
		Do("click EndPanel/ButtonGacha", "click PrizePanel/PrizeButton", "wait 1.5");

		// Each draw costs 200: 450 goes to 250, and the second draw to 50. The drawn character
		// must differ from 001 and be unlocked. Play must restart with a runner named after the id
		// from the last draw and show the menu.
		Assert.Equal(250, GameManager.Coin);
		Assert.NotEqual("001", Drawn.id);
		Assert.True(Game.IsUnLockById(Drawn.id));
		Assert.Equal("新的角色", Game.prizePanel.buttomTip.text);
		Do("click PrizePanel/PrizeAgainButton", "wait 1.5");
		Assert.Equal(50, GameManager.Coin);
		string id = Drawn.id;
		Do("click PrizePanel/PlayButton", "wait 0.1");
		Assert.Equal("Player" + id + "(Clone)", Game.mPlayer.name);
		Assert.True(Shown(Game.menuPanel));
	}

	[Fact]
	public void ADrawOfAnOwnedCharacterSaysSoAndAnotherIsRefusedWhenCoinsAreShort()
	{
		// All six characters are saved as owned, so the first draw lands on an owned one and shows
		// the gift text. It takes 300 to 100, and the second draw with only 100 is refused, which
		// leaves BtnBehind active and the coins unchanged.
		Saved("Characters=001,True;021,True;022,True;023,True;024,True;025,True");
		EndPanelWith(300);
		Do("click EndPanel/ButtonGacha", "click PrizePanel/PrizeButton", "wait 1.5");
		Assert.Equal("恭喜获得礼包", Game.prizePanel.buttomTip.text);

		Do("click PrizePanel/PrizeAgainButton", "wait 1.5");
		Assert.Equal(100, GameManager.Coin);
		Assert.True(Game.prizePanel.BtnBehind.activeSelf);
		Do("click PrizePanel/CloseButton");
		Assert.True(Shown(Game.endPanel) && !Shown(Game.prizePanel));
	}

	[Fact]
	public void TheCarouselBuysAndChoosesACharacter()
	{
		// Santa costs 100, so 120 goes to 20; the ad then pays 20, giving 40. Striker is four
		// steps further and stays locked at 40 coins. Four steps back and a choose select 021 with
		// the Christmas theme, and the coin count of 40 is saved.
		Saved("Coin=120");
		Start();
		string said = Do("wait 0.5", "click MenuPanel/BtnCharacter", "drag -250", "wait 1");
		Assert.Contains("sound scrollTapSound", said);
		Assert.Equal("Santa", Game.characterPanel.characterName.text);
		Assert.Equal("100", Game.characterPanel.priceLabel.text);

		Assert.Contains("sound uiGachaResultSound", Do("click CharacterPanel/CharacterSel"));
		Assert.Equal(20, GameManager.Coin);
		Assert.True(Game.IsUnLockById("021"));
		Assert.Contains("ad Reward intervalfreecoin: watched", Do("click CharacterPanel/ButtonAds"));
		Assert.Equal(40, GameManager.Coin);
		Swipe(4, -250);
		Do("click CharacterPanel/PurchaseButton");
		Assert.Equal("Striker", Game.characterPanel.characterName.text);
		Assert.False(Game.IsUnLockById("025"));

		Swipe(4, 250);
		Do("click CharacterPanel/CharacterSel", "wait 0.1");
		Assert.Equal("021", GameManager.mCurrentCharId);
		Assert.Equal(GameTheme.ThemeChristmas, Game.mGameTheme);
		Assert.Equal(40, PlayerPrefs.GetInt("Coin"));
	}

	[Fact]
	public void ChoosingTheCurrentCharacterClosesAndALockedOneWithoutCoinsOrPriceStaysLocked()
	{
		Saved("Coin=120");
		Start();
		// Choosing the character already in use only closes the panel. Camel is refused with a
		// sound while the coins stay at 120, and so is Striker with 120 coins.
		Do("wait 0.5", "click MenuPanel/BtnCharacter", "click CharacterPanel/CharacterSel");
		Assert.True(Shown(Game.menuPanel) && !Shown(Game.characterPanel));

		Do("click MenuPanel/BtnCharacter");
		Swipe(2, -250);
		Assert.Equal("Camel", Game.characterPanel.characterName.text);
		Assert.Contains("sound uiGetWingSound", Do("click CharacterPanel/CharacterSel"));
		Assert.Equal(120, GameManager.Coin);
		Swipe(3, -250);
		Do("click CharacterPanel/CharacterSel");
		Assert.Equal("Striker", Game.characterPanel.characterName.text);
		Assert.False(Game.IsUnLockById("025"));
		Assert.Equal(120, GameManager.Coin);
		Do("click CharacterPanel/ButtonClose");
		Assert.True(Shown(Game.menuPanel));
	}

	[Fact]
	public void TheMenuTipBlocksTapsAndSellsTheNewCharacterForCoins()
	{
		Saved("Coin=2500");
		Start();
		// A tap while the new-character tip is open must leave the game ready rather than start a
		// run.
		Do("wait 0.5", "click MenuPanel/ShowNewCharTip", "tap");
		Assert.Equal(GameState.GameReady, Game.mGameState);

		// The new character costs 2000 coins here, so 2500 goes to 500 and 025 is selected with
		// the football theme. A second purchase with 500 is refused with a sound and leaves the
		// coins unchanged.
		Do("click MenuPanel/BtnCoinPurchaseNewChar", "wait 0.1");
		Assert.Equal("025", GameManager.mCurrentCharId);
		Assert.True(Game.IsUnLockById("025"));
		Assert.Equal(500, GameManager.Coin);
		Assert.Equal(GameTheme.ThemeFootBall, Game.mGameTheme);

		Assert.Contains("sound uiGetWingSound", Do("wait 0.5", "click MenuPanel/ShowNewCharTip", "click MenuPanel/BtnCoinPurchaseNewChar"));
		Assert.Equal(500, GameManager.Coin);
		Do("click MenuPanel/CloseNewCharTip", "click MenuPanel/BtnSetting");
		Assert.True(Shown(Game.settingPanel));
		Do("click SettingPanel/ButtonClose", "click MenuPanel/BtnCharacter");
		Assert.True(Shown(Game.characterPanel));
		Do("click CharacterPanel/ButtonClose", "click MenuPanel/BtnEveryPlay");
		Assert.True(Shown(Game.everyPlayPanel));
		// Each button's panel opens from the menu in turn; escape on the menu asks the host to
		// quit.
		Do("click EveryPlayPanel/ButtonClose", "key escape");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void SettingsToggleSaveAndShow()
	{
		Start();
		Do("wait 0.5", "click MenuPanel/BtnSetting");
		Assert.Equal("orange_sy", Game.settingPanel.SoundIcon.spriteName);

		// Sound is switched off by the first click, so none of the three toggles prints a sound.
		// The last ButtonSound click turns it back on, which is why closing then plays
		// buttonSound. The saved values end as SoundOff 1, BatterySave 1 and Vibrate 0.
		Assert.DoesNotContain("sound ", Do("click SettingPanel/ButtonSound", "click SettingPanel/ButtonBattery", "click SettingPanel/ButtonVibrate"));
		Assert.Equal("orange_jy", Game.settingPanel.SoundIcon.spriteName);
		Assert.Equal("button_6", Game.settingPanel.Batterybg.spriteName);
		Assert.Equal("white_sd", Game.settingPanel.BatteryIcon.spriteName);
		Assert.Equal("green_gbzd", Game.settingPanel.VibrateIcon.spriteName);
		Assert.Equal(new[] { 1, 1, 0 }, new[] { "SoundOff", "BatterySave", "Vibrate" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		Do("click SettingPanel/ButtonRestore", "click SettingPanel/ButtonRemoveAds", "click SettingPanel/ButtonMail", "click SettingPanel/ButtonSound");
		Assert.Contains("sound buttonSound", Do("click SettingPanel/ButtonClose"));
		Assert.True(Shown(Game.menuPanel) && !Shown(Game.settingPanel));

		// After a restart, opening settings shows what was saved.
		Start();
		Do("wait 0.5", "click MenuPanel/BtnSetting");
		Assert.Equal("button_6", Game.settingPanel.Batterybg.spriteName);
		Assert.Equal("white_sd", Game.settingPanel.BatteryIcon.spriteName);
	}

	[Fact]
	public void PauseStopsTimeAndContinueCountsDownInRealSeconds()
	{
		StartRun();
		Do("wait 1", "click GamePanel/BtnGamePause");
		// While paused, Time.time must not move across a one-second wait.
		float stopped = Time.time;
		Do("wait 1");
		Assert.Equal(stopped, Time.time);

		Do("click PausePanel/BtnUnPause");
		// The countdown label steps 3, 2, 1 once a second even though game time is frozen. After
		// 3.1 s the pause panel is gone and game time runs again.
		Assert.Equal("3", Game.pausePanel.unPauseLable.text);
		Do("wait 1");
		Assert.Equal("2", Game.pausePanel.unPauseLable.text);
		Do("wait 1");
		Assert.Equal("1", Game.pausePanel.unPauseLable.text);
		Do("wait 1.1");
		Assert.False(Shown(Game.pausePanel));
		Assert.True(Time.time > stopped);
	}

	[Fact]
	public void TheRecordingPanelShowsRecordAndShareState()
	{
		Start();
		Do("wait 0.5", "click MenuPanel/BtnEveryPlay");
		Assert.Equal("ButtonIcons_35", Game.everyPlayPanel.record.spriteName);
		Assert.False(Game.everyPlayPanel.buttonRecordShare.activeSelf);

		// The static flags are set only for the click and cleared right after, so the record
		// sprite and the share button must reflect the state the click saw.
		EveryPlayPanel.isRecord = EveryPlayPanel.hasRecord = true;
		Do("click EveryPlayPanel/ButtonEPRecordStartStop");
		EveryPlayPanel.isRecord = EveryPlayPanel.hasRecord = false;
		Assert.Equal("ButtonIcons_36", Game.everyPlayPanel.record.spriteName);
		Assert.True(Game.everyPlayPanel.buttonRecordShare.activeSelf);
		Do("click EveryPlayPanel/ButtonClose");
		Assert.True(Shown(Game.menuPanel));
	}

	/// <summary>
	/// Feeds the commands to standard input, one per line in place of each ';', seeds Random with 1
	/// and runs the program's Main on the test's save folder. Unlike Start, it leaves _gameCount
	/// and hasInit as they are.
	/// </summary>
	void RunProgram(string commands)
	{
		Console.SetIn(new StringReader(commands.Replace(';', '\n')));
		UnityEngine.Random.InitState(1);
		Play.Program.Main(new[] { save });
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		Saved("Coin=400");
		// The first start buys and chooses Santa with 400 coins, turns vibration off and dismisses
		// the tutorial. A score of 4, a game over and a VIP purchase follow.
		RunProgram("wait 0.5;click MenuPanel/BtnCharacter;drag -250;wait 1;click CharacterPanel/CharacterSel;click CharacterPanel/CharacterSel;wait 0.5"
			+ ";click MenuPanel/BtnSetting;click SettingPanel/ButtonVibrate;click SettingPanel/ButtonClose;tap;click GamePanel/BtnGamemTutorial");
		Game.AddScore(4);
		Game.GameOver();
		Game.PurchaseVIPOK("store.vip");
		// The second start takes a gift and then a prize draw, and records the resulting coins and
		// drawn id. The third start must find all of that saved.
		RunProgram("wait 0.5;tap;wait 40;click EndPanel/ButtonGift;click GiftPanel/PrizeButton;wait 1.5;click GiftPanel/CloseButton"
			+ ";click EndPanel/ButtonGacha;click PrizePanel/PrizeButton;wait 1.5");
		int coins = GameManager.Coin;
		string drawn = Drawn.id;

		RunProgram("wait 0.5;tap;wait 0.5");
		Assert.Equal(coins, GameManager.Coin);
		Assert.Equal(4, GameManager.HighScore);
		Assert.Equal("021", GameManager.mCurrentCharId);
		Assert.True(Game.IsUnLockById("021") && Game.IsUnLockById(drawn));
		Assert.False(GameManager.Vibrate);
		Assert.False(Game.gamePanel.mTutorialObj.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("PrizeStage"));
		Assert.True(Game.GetTimeToNextSpin() > TimeSpan.FromMinutes(2));
		Assert.Equal(1, PlayerPrefs.GetInt("meltavik_vip"));
	}

	[Fact]
	public void TheFootballThemeDressesTheWholeScene()
	{
		// With 025 saved as current, every themed piece must use its football sprite. Legs spawn
		// half a second after the tap, and their name shows they come from the set 022. The coin
		// is a Football with the football animator controller.
		Saved("CurrentCharId=\"025\"", "Characters=001,True;025,True");
		string said = Start();
		BackGround scene = BackGround.Instance;

		Assert.Contains("sound musicFootball", said);
		Assert.Equal("backImgsThemeFootBall", scene.envBg.sprite.name);
		Assert.Equal("groundsThemeFootBall", scene.envGround.sprite.name);
		Assert.True(scene.item7.activeSelf && !scene.cloud.activeSelf && !scene.item4.activeSelf);
		Assert.Equal("shadowsThemeFootBall", Game.mPlayer.transform.Find("shadow").GetComponent<SpriteRenderer>().sprite.name);
		LegManager.Instance.spawnDelay = 0.5f;
		Do("wait 0.5", "tap", "wait 2");
		Assert.Equal("Legs022(Clone)", Find<BodyMove>().name);
		Assert.Equal("spriteShadowsThemeFootBall", Find<Shadow>().GetComponent<SpriteRenderer>().sprite.name);
		Coin ball = Find<Coin>();
		Assert.Equal("Football(Clone)", ball.name);
		Assert.Equal("football", ball.GetComponent<Animator>().runtimeAnimatorController.name);
		Assert.Equal("spriteShadowsThemeFootBall", ball.transform.Find("shadow").GetComponent<SpriteRenderer>().sprite.name);
	}
}
