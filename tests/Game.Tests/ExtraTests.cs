/*
 * Each test starts the scene through GameTest, then drives it with Do commands or direct calls
 * into GameManager, its panels and the runner. It checks written files, printed lines, saved
 * PlayerPrefs and component state. Timings are bracketed by two waits, one just short of the
 * expected moment and one just past it, so each test pins when something happens as well as
 * whether it happens.
 */
using System.IO;
using System.Linq;
using Play;
using UnityEngine;
using Xunit;

/// <summary>Capture, the second level's components, and the calls no button reaches.</summary>
public class ExtraTests : GameTest
{
	/// <summary>
	/// Reads the width from a written PNG file: the first four bytes must be the start of the PNG
	/// signature, and the width is the big-endian 32-bit value at offset 16. That offset is the
	/// 8-byte signature plus the IHDR chunk's 4-byte length and 4-byte type.
	/// </summary>
	static int PngWidth(string path)
	{
		byte[] png = File.ReadAllBytes(path);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
		return png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
	}

	[Fact]
	public void CaptureClearsOldPicturesOnceWritesTheIconAndTheSharePicture()
	{
		Directory.CreateDirectory(save);
		// Only the lower-case .png file is expected to be cleared at start; the .PNG file must
		// survive, so the cleanup's name matching is case-sensitive.
		File.WriteAllText(Path.Combine(save, "old.png"), "x");
		File.WriteAllText(Path.Combine(save, "keep.PNG"), "x");
		Start();
		Assert.False(File.Exists(Path.Combine(save, "old.png")));
		Assert.True(File.Exists(Path.Combine(save, "keep.PNG")));
		Assert.Equal(64, PngWidth(Path.Combine(save, "Icon.png")));

		UITexture photo = new GameObject("photo").AddComponent<UITexture>();
		Game.CaptureScreen(photo);
		// Share.png must not exist at 1.5 s and must exist at 1.7 s, which pins the capture's
		// write to that window. It is 1920 wide, and the photo's texture has the same width.
		Do("wait 1.5");
		Assert.False(File.Exists(Path.Combine(save, "Share.png")));
		Do("wait 0.2");
		Assert.Equal(1920, PngWidth(Path.Combine(save, "Share.png")));
		Assert.Equal(1920, photo.mainTexture.width);

		// Loading another level must not delete the share picture; only a fresh start clears old
		// pictures.
		Do("load 0");
		Assert.True(File.Exists(Path.Combine(save, "Share.png")));
	}

	[Fact]
	public void TheSpawnerSendsAnEnemyEverySpawnTimeAfterItsDelay()
	{
		Start();
		// No enemy exists at 2.9 s after level 1 loads, and one exists at 3.1 s along with its
		// particle effect. Five more seconds bring a second enemy.
		Do("load 1", "wait 2.9");
		Assert.Contains("enemies 0", Do("show"));
		Assert.False(Find<ParticleSystem>().isPlaying);
		Do("wait 0.2");
		Assert.Contains("enemies 1", Do("show"));
		Assert.True(Find<ParticleSystem>().isPlaying);
		Assert.Contains("enemies 2", Do("wait 5", "show"));
	}

	[Fact]
	public void TheInventoryExampleEquipsShowsAndSwapsItems()
	{
		Start();
		Assert.Contains("[Inventory] Weapon/label \"Sword\", Shield/label \"Buckler\", Body/label \"Mail\"", Do("load 1", "show"));
		// Level 1 holds the inventory example without an EquipItems component, so Find returns
		// null.
		Assert.Null(Find<EquipItems>());

		InvEquipment equipment = Find<InvEquipment>();
		var slots = new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body };
		InvGameItem[] before = slots.Select(equipment.GetItem).ToArray();
		Do("click Inventory/EquipRandomItem");
		// Exactly one of the three slots must hold a new item after the random equip, and that
		// item's level must lie within its base item's level range.
		InvGameItem drawn = slots.Select(equipment.GetItem).Except(before).Single();
		Assert.InRange(drawn.itemLevel, drawn.baseItem.minItemLevel, drawn.baseItem.maxItemLevel);

		// A weapon taken up doesn't go into the shield slot; it goes back into its own.
		InvGameItem weapon = equipment.GetItem(InvBaseItem.Slot.Weapon), shield = equipment.GetItem(InvBaseItem.Slot.Shield);
		Do("click Inventory/Weapon", "click Inventory/Shield");
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		Assert.Same(shield, equipment.GetItem(InvBaseItem.Slot.Shield));
		Assert.Contains("Weapon/label \"" + weapon.baseItem.name + "\", Shield/label \"" + shield.baseItem.name + "\"", Do("click Inventory/Weapon", "show"));
	}

	[Fact]
	public void SetMonsterPutsOneOnACircleAroundTheRunnerFacingIt()
	{
		Start();
		// A copy named Monster(Clone) is expected ten units from the runner at the runner's
		// height, with its forward axis pointing at the runner (the normalised offset and the
		// forward vector agree to three places).
		Game.SetMonster(new GameObject("Monster"));
		Transform placed = Find<Transform>("Monster(Clone)");
		Vector3 runner = Game.mPlayer.transform.position, offset = runner - placed.position;

		Assert.Equal(10f, offset.magnitude, 3);
		Assert.Equal(runner.y, placed.position.y, 3);
		Assert.Equal(0f, Vector3.Distance(offset.normalized, placed.rotation * Vector3.forward), 3);
	}

	[Fact]
	public void ATauntPlaysAClipAfterItsDelay()
	{
		Start();
		PlayerControl runner = Game.mPlayer;
		// The taunt coroutine is started by hand after its probability is set to 0. The clip's
		// line must not be printed by 0.9 s and must be printed by 1.1 s.
		runner.tauntProbability = 0;
		runner.StartCoroutine(runner.Taunt());
		Assert.DoesNotContain("sound taunts", Do("wait 0.9"));
		Assert.Contains("sound taunts", Do("wait 0.2"));
	}

	[Fact]
	public void StoreCallbacksUnlockCharactersAndVip()
	{
		Start();
		Do("wait 0.5", "click MenuPanel/BtnCharacter");
		// A character purchase callback unlocks 023 and shows the unlock effect, which hides again
		// within 3.1 s. Restoring 022 unlocks it and also sets meltavik_vip to 1. PurchaseVIPOK
		// leaves VIP at 0 for store.other and sets it for store.noad. store.bsl, after a 0.1 s
		// wait, unlocks 025, selects it and switches to the football theme.
		Game.characterPanel.PurchaseOK("store.character023");
		Assert.True(Game.IsUnLockById("023"));
		Assert.True(Game.characterPanel.unLockEffect.activeSelf);
		Do("wait 3.1");
		Assert.False(Game.characterPanel.unLockEffect.activeSelf);

		Game.characterPanel.RestoreOK("store.character022");
		Assert.True(Game.IsUnLockById("022"));
		Assert.Equal(1, PlayerPrefs.GetInt("meltavik_vip"));
		PlayerPrefs.SetInt("meltavik_vip", 0);
		Game.PurchaseVIPOK("store.other");
		Assert.Equal(0, PlayerPrefs.GetInt("meltavik_vip"));
		Game.PurchaseVIPOK("store.noad");
		Assert.Equal(1, PlayerPrefs.GetInt("meltavik_vip"));

		Game.menuPanel.PurchaseOK("store.bsl");
		Do("wait 0.1");
		Assert.True(Game.IsUnLockById("025"));
		Assert.Equal("025", GameManager.mCurrentCharId);
		Assert.Equal(GameTheme.ThemeFootBall, Game.mGameTheme);
	}
}
