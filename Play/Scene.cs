/*
 * Builds each level's object tree in code. Build wires the game scene: camera, ground and coin
 * hole, the GameManager with its audio, pickup, leg and background components, the player and
 * character templates, and the UI panels with their buttons. BuildExamples sets up a spawner and
 * an inventory. The helpers share the prefabs root, so templates land under an inactive object.
 * Fill gives placeholder children or assets to any public field still null. Fields assigned before
 * Fill keep their values, and code after Fill adjusts the children it made. Each button sends its
 * own name as a message to its panel, so button names must match panel methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Play
{
	/// <summary>
	/// The levels, built in code as the engine's scene files would hold them. Prefab templates sit
	/// under an inactive "Prefabs" object; art and sounds are blank placeholders named after the
	/// fields that hold them.
	/// </summary>
	public static class Scene
	{
		/// <summary>
		/// Parent for the templates of the level being built; each Build method creates it anew
		/// before any helper such as Effect, Player, Coin or Legs uses it.
		/// </summary>
		static Transform prefabs;

		/// <summary>Level 0: the game.</summary>
		public static void Build()
		{
			prefabs = Obj("Prefabs").transform;
			// Deactivating the root makes every template under it inactive in the hierarchy, so
			// lookups on activeInHierarchy, as in Session.Active, skip them.
			prefabs.gameObject.SetActive(false);

			GameObject cameraObject = Obj("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.transform.localPosition = new Vector3(0, 0, -10);
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.orthographicSize = 10.7f;
			cameraObject.AddComponent<AudioListener>();
			cameraObject.AddComponent<CamShake>().ac = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0.3f));
			CaptureCam capture = cameraObject.AddComponent<CaptureCam>();
			capture.cameraComponent = camera;
			capture.isUseIcon = true;
			// cameraComponent is set first, so Fill leaves it alone and only gives placeholders to
			// CaptureCam fields that are still null.
			Fill(capture);

			GameObject ground = Obj("Ground", null, 0, -6.5f);
			ground.tag = "ground";
			ground.AddComponent<BoxCollider2D>().size = new Vector2(80, 2);
			GameObject hole = Obj("CoinHole", null, 0, -6.5f);
			// Both objects sit at y -6.5. The 2 by 6 trigger covers x -1 to 1 and y -9.5 to -3.5,
			// so it rises above the ground's top edge at -5.5.
			hole.tag = "CoinHole";
			BoxCollider2D holeArea = hole.AddComponent<BoxCollider2D>();
			holeArea.size = new Vector2(2, 6);
			holeArea.isTrigger = true;

			GameObject managerObject = Obj("GameManager");
			GameManager manager = managerObject.AddComponent<GameManager>();
			// BlackFade is built as an inactive template under Prefabs; the manager only holds the
			// reference.
			GameObject fade = Obj("BlackFade", prefabs);
			Fill(fade.AddComponent<BlackFade>());
			manager.mBlackFade = fade;
			foreach (Type type in new[] { typeof(SoundManager), typeof(MusicManager) })
			{
				// Each audio manager lives on its own child of GameManager named after its type.
				// The AudioSource is added before the manager component, then Fill supplies its
				// clips, three per array field.
				GameObject speaker = Obj(type.Name, managerObject.transform);
				speaker.AddComponent<AudioSource>();
				Fill(speaker.AddComponent(type));
			}

			PickupManager pickups = managerObject.AddComponent<PickupManager>();
			// The regular pickup list has one coin template; candy and football are separate
			// coin-shaped templates with the same setup.
			pickups.pickups = new[] { Coin("Coin") };
			pickups.pickupCandy = Coin("Candy");
			pickups.pickupFootball = Coin("Football");
			pickups.pickupGift = Gift("GiftBox");
			pickups.pickupFootballGift = Gift("FootballGift");

			// One Dust template is shared by every foot of every leg template below.
			GameObject dust = Effect("Dust");
			LegManager legs = managerObject.AddComponent<LegManager>();
			legs.legs = new[] { Legs("Legs019", dust), Legs("Legs020", dust) };
			legs.beachLegs = new[] { Legs("Legs021", dust) };
			legs.footballLegs = new[] { Legs("Legs022", dust) };
			legs.dinosaurLegs = new[] { Legs("LegsDino", dust) };
			// Fill creates the two spawn points as children of GameManager, so they can only be
			// placed after it runs.
			Fill(legs);
			legs.spawnLeftPoint.localPosition = new Vector3(-25, 0, 0);
			legs.spawnRightPoint.localPosition = new Vector3(25, 0, 0);
			// Legs walk along the spawn point's own x axis, so turning the right point 180 degrees
			// about y makes legs from x 25 walk toward the left, while those from x -25 walk
			// right.
			legs.spawnRightPoint.localRotation = Quaternion.Euler(0, 180, 0);

			BackGround background = managerObject.AddComponent<BackGround>();
			Fill(background);
			background.leftWall.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 40);
			// Fill made the walls as bare transforms; each gets a 2 by 40 collider here, and its
			// position is left at the manager's origin.
			background.rightWall.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 40);

			// Each entry is id, display name and price text. The price is empty for 001 and 025.
			var roster = new[] { ("001", "Bug", ""), ("021", "Santa", "100"), ("022", "Camel", "150"), ("023", "Crab", "200"), ("024", "Surfer", "250"), ("025", "Striker", "") };
			GameObject blood = Effect("Blood");
			Fill(blood.AddComponent<RandSpriteRender>());
			// One PlayerControl template per roster id, all sharing the Blood effect; only id 001
			// starts unlocked.
			manager.mPlayerPrefabs = roster.Select(r => new GameManager.PlayerData { id = r.Item1, unlocked = r.Item1 == "001", prefab = Player(r.Item1, blood) }).ToList();
			// The same ids again as Character templates; this one list object is handed to both
			// the character chooser and the prize panel.
			List<Character> characters = roster.Select(r => Character(r.Item1, r.Item2, r.Item3)).ToList();

			Transform ui = Obj("UI Root").transform;
			GameObject uiCamera = Obj("UICamera", ui);
			uiCamera.AddComponent<Camera>().orthographicSize = 1;
			uiCamera.AddComponent<UICamera>();
			// The coin label hangs straight under UI Root, outside any panel, so it stays when
			// panels are hidden.
			manager.coinLabel = Obj("coinLabel", ui).AddComponent<UILabel>();

			// The handler string lists MenuPanel methods; each name becomes a button under the
			// panel that calls that method.
			MenuPanel menu = manager.menuPanel = Panel<MenuPanel>(ui, "ShowNewCharTip BtnCharacter BtnSetting BtnEveryPlay BtnTermsOfService BtnPrivacyPolicy");
			menu.removeAdsBtn = Button(menu, menu.transform, "RemoveAds");
			// The tip's three buttons sit under newCharTip yet still send to MenuPanel, and the
			// tip starts hidden.
			menu.newCharTip = Obj("newCharTip", menu.transform);
			Buttons(menu, menu.newCharTip.transform, "CloseNewCharTip BtnPurchaseNewChar BtnCoinPurchaseNewChar");
			menu.newCharTip.SetActive(false);

			GamePanel game = manager.gamePanel = Panel<GamePanel>(ui, "BtnGamePause");
			// Filling first creates mTutorialObj and mScoreLabel, which the next lines need to
			// exist.
			Fill(game);
			Button(game, game.mTutorialObj.transform, "BtnGamemTutorial");
			// With TweenScale's default to of one, the score label shrinks from 1.5 times to
			// normal size when the tween plays.
			game.mScoreLabel.gameObject.AddComponent<TweenScale>().from = Vector3.one * 1.5f;
			foreach (bool left in new[] { true, false })
			{
				GameObject turn = Obj(left ? "TurnLeft" : "TurnRight", game.transform);
				// Session's hold and release commands pick these buttons by isLeft.
				turn.AddComponent<TrunBt>().isLeft = left;
				Obj("Background", turn.transform);
			}

			// The empty handler string gives EndPanel no buttons of its own; its widgets hang
			// under the two anchors.
			EndPanel end = manager.endPanel = Panel<EndPanel>(ui, string.Empty);
			end.topScoreAnchor = Obj("topScoreAnchor", end.transform);
			end.topScorelabel = Label("topScorelabel", end.topScoreAnchor);
			end.endAnchor = Obj("endAnchor", end.transform);
			end.scoreLabel = Label("scoreLabel", end.endAnchor);
			end.highscoreLabel = Label("highscoreLabel", end.endAnchor);
			Buttons(end, end.endAnchor.transform, "BtnGameReplay ButtonRank ButtonShare RemoveAds");
			// The four banners stack under endAnchor at y 300, 150, 0 and -150. Each slides in
			// from x -1500 at its own height.
			end.bannerGift = Banner(end, "bannerGift", 300);
			end.giftLable = Label("giftLable", end.bannerGift);
			end.giftButton = Button(end, end.bannerGift.transform, "ButtonGift");
			end.bannerPrize = Banner(end, "bannerPrize", 150);
			end.prizeLable = Label("prizeLable", end.bannerPrize);
			Button(end, end.bannerPrize.transform, "ButtonGacha");
			end.bannerAds = Banner(end, "bannerAds", 0);
			end.adsLabel = Label("adsLabel", end.bannerAds);
			end.adsButton = Button(end, end.bannerAds.transform, "ButtonAds");
			end.bannerRate = Banner(end, "bannerRate", -150);
			end.rateLabel = Label("rateLabel", end.bannerRate);
			end.rateButton = Button(end, end.bannerRate.transform, "BtnRate");
			// Fill comes last here so every field set above is kept and only the rest get
			// placeholders.
			Fill(end);

			PausePanel pause = manager.pausePanel = Panel<PausePanel>(ui, string.Empty);
			// The unpause reference is a UIButton added onto the button object, beside its
			// ButtonOnClick.
			pause.unPauseButton = Button(pause, pause.transform, "BtnUnPause").AddComponent<UIButton>();
			Fill(pause);

			CharacterPanel chooser = manager.characterPanel = Panel<CharacterPanel>(ui, "ButtonClose");
			chooser.playButton = Button(chooser, chooser.transform, "CharacterSel");
			chooser.purchseButton = Button(chooser, chooser.transform, "PurchaseButton");
			chooser.adsButton = Button(chooser, chooser.transform, "ButtonAds");
			// The chooser is given the UI camera's Camera component, not the main camera.
			chooser.mUICamera = uiCamera.GetComponent<Camera>();
			chooser.playerPrefabs = characters;
			Fill(chooser);

			PrizePanel prize = manager.prizePanel = Panel<PrizePanel>(ui, "CloseButton");
			prize.BtnPre = Obj("BtnPre", prize.transform);
			Button(prize, prize.BtnPre.transform, "PrizeButton");
			prize.BtnBehind = Obj("BtnBehind", prize.transform);
			Buttons(prize, prize.BtnBehind.transform, "PrizeAgainButton PlayButton ShareButton");
			prize.characters = characters;
			Fill(prize);
			// Fill on the panel creates prizeBox as a child, so Box can only run after it.
			Box(prize.prizeBox);

			GiftPanel gift = manager.giftPanel = Panel<GiftPanel>(ui, "CloseButton");
			gift.BtnPre = Obj("BtnPre", gift.transform);
			Button(gift, gift.BtnPre.transform, "PrizeButton");
			gift.BtnBehind = Obj("BtnBehind", gift.transform);
			Button(gift, gift.BtnBehind.transform, "PlayButton");
			gift.BtnHasAds = Obj("BtnHasAds", gift.BtnBehind.transform);
			Button(gift, gift.BtnHasAds.transform, "ButtonAds");
			gift.giftContent = Obj("giftContent", gift.transform);
			// The gift content scales up from nothing to full size when its tween plays.
			gift.giftContent.AddComponent<TweenScale>().from = Vector3.zero;
			gift.giftLabel = Label("giftLabel", gift.giftContent);
			Fill(gift);
			Box(gift.prizeBox);

			manager.settingPanel = Panel<SettingPanel>(ui, "ButtonLanguage ButtonSound ButtonBattery ButtonVibrate ButtonRestore ButtonRemoveAds BtnTermsOfService BtnPrivacyPolicy ButtonMail ButtonClose");
			Fill(manager.settingPanel);

			EveryPlayPanel recording = manager.everyPlayPanel = Panel<EveryPlayPanel>(ui, "ButtonClose ButtonEPRecordStartStop ButtonEPEverplayFeed");
			recording.buttonFaceCam = Button(recording, recording.transform, "ButtonEPFace");
			recording.buttonRecordShare = Button(recording, recording.transform, "ButtonEPShare");
			Fill(recording);

			manager.revivePanel = Panel<RevivePanel>(ui, "BtnRevive BtnSkip");
			Fill(manager.revivePanel);

			// Every UITweener on the objects Host.Objects lists, templates included, is switched
			// off. In the tween stub, an enabled tween plays on every update, so none would start
			// on its own.
			foreach (UITweener tween in Host.Objects.SelectMany(g => g.transform.GetComponents<UITweener>())) tween.enabled = false;
			// Every panel but MenuPanel is hidden, so the menu is the only panel showing once the
			// level is built.
			foreach (Transform panel in new Component[] { game, end, pause, chooser, prize, gift, manager.settingPanel, recording, manager.revivePanel }.Select(p => p.transform))
			{
				panel.gameObject.SetActive(false);
			}
		}

		/// <summary>Level 1: the components that no game object uses, a spawner and the inventory example.</summary>
		public static void BuildExamples()
		{
			// Level 1 gets its own Prefabs root, because the previous one belonged to level 0's
			// objects.
			prefabs = Obj("Prefabs").transform;
			prefabs.gameObject.SetActive(false);
			GameObject enemy = Obj("Enemy", prefabs);
			enemy.AddComponent<SpriteRenderer>();
			GameObject spawner = Obj("Spawner");
			spawner.AddComponent<Spawner>().enemies = new[] { enemy };
			Obj("SpawnEffect", spawner.transform).AddComponent<ParticleSystem>();

			GameObject inventory = Obj("Inventory", Obj("UI Root").transform);
			// EquipItems ids use the upper 16 bits for the database and the lower 16 for the item.
			// With this level's one database at index 0, ids 0, 1 and 2 are Sword, Buckler and
			// Mail.
			inventory.AddComponent<InvDatabase>().items = new List<InvBaseItem>
			{
				new InvBaseItem { name = "Sword", slot = InvBaseItem.Slot.Weapon, maxItemLevel = 5 },
				new InvBaseItem { name = "Buckler", slot = InvBaseItem.Slot.Shield, maxItemLevel = 3 },
				new InvBaseItem { name = "Mail", slot = InvBaseItem.Slot.Body, maxItemLevel = 4 },
				new InvBaseItem { name = "Axe", slot = InvBaseItem.Slot.Weapon, minItemLevel = 2, maxItemLevel = 6 },
			};
			InvEquipment equipment = inventory.AddComponent<InvEquipment>();
			inventory.AddComponent<EquipItems>().itemIDs = new[] { 0, 1, 2 };
			Obj("EquipRandomItem", inventory.transform).AddComponent<EquipRandomItem>().equipment = equipment;
			foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body })
			{
				// Each slot view is named after its slot, shares the one InvEquipment, and gets
				// its label from Fill.
				UIEquipmentSlot view = Obj(slot.ToString(), inventory.transform).AddComponent<UIEquipmentSlot>();
				view.equipment = equipment;
				view.slot = slot;
				Fill(view);
			}
		}

		/// <summary>
		/// Creates a named object, optionally under a parent. SetParent with false keeps the local
		/// coordinates, so x and y are relative to the parent; z is always 0.
		/// </summary>
		static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y, 0);
			return go;
		}

		static GameObject Obj(string name, GameObject parent) { return Obj(name, parent.transform); }

		static UILabel Label(string name, GameObject parent) { return Obj(name, parent).AddComponent<UILabel>(); }

		/// <summary>
		/// Gives every empty public field an object of its type: a child named after the field for a
		/// GameObject or a component, a blank asset named after it for art and sound (a sprite per theme).
		/// </summary>
		static void Fill(Component c)
		{
			// Only public instance fields that read null are touched, so fields set earlier and
			// value-type fields keep their values.
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
			{
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(GameObject)) value = Obj(f.Name, c.transform);
				else if (t == typeof(Transform)) value = Obj(f.Name, c.transform).transform;
				else if (typeof(Component).IsAssignableFrom(t)) value = Obj(f.Name, c.transform).AddComponent(t);
				else if (t == typeof(Texture2D)) value = new Texture2D(64, 64);
				else if (t == typeof(AudioClip) || t == typeof(RuntimeAnimatorController)) value = Asset(t, f.Name);
				else if (t == typeof(AudioClip[]) || t == typeof(RuntimeAnimatorController[]) || t == typeof(Sprite[]))
				{
					// A Sprite array gets one sprite per GameTheme name, in enum order, so index
					// matches theme value. A field named bg would get bgThemeDeelight through
					// bgThemeBrown, eight entries. Clip and animator arrays get three, suffixed 0
					// to 2.
					string[] names = t == typeof(Sprite[]) ? Enum.GetNames(typeof(GameTheme)) : new[] { "0", "1", "2" };
					var array = Array.CreateInstance(t.GetElementType(), names.Length);
					for (int i = 0; i < names.Length; i++) array.SetValue(Asset(t.GetElementType(), f.Name + names[i]), i);
					value = array;
				}
				// Field types not handled above, such as strings or lists, stay null.
				if (value != null) f.SetValue(c, value);
			}
		}

		static UnityEngine.Object Asset(Type type, string name)
		{
			// The asset is made with its parameterless constructor and named, so placeholders can
			// be told apart in output.
			var asset = (UnityEngine.Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}

		static T Panel<T>(Transform ui, string handlers) where T : MonoBehaviour
		{
			// The panel object is named after its component type, which is the name Session's
			// click paths and Show use.
			T panel = Obj(typeof(T).Name, ui).AddComponent<T>();
			Buttons(panel, panel.transform, handlers);
			return panel;
		}

		static void Buttons(MonoBehaviour panel, Transform parent, string methods)
		{
			// Splitting drops empty entries, so an empty handler string makes no buttons.
			foreach (string method in methods.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Button(panel, parent, method);
		}

		/// <summary>A button named after the panel's method that it calls.</summary>
		static GameObject Button(MonoBehaviour panel, Transform parent, string method)
		{
			GameObject button = Obj(method, parent);
			ButtonOnClick click = button.AddComponent<ButtonOnClick>();
			// ButtonOnClick is aimed at the panel's object with the method name as its message, so
			// renaming a panel method breaks its button.
			click.target = panel.gameObject;
			click.message = method;
			return button;
		}

		static GameObject Banner(EndPanel end, string name, float y)
		{
			// The banner starts at its resting place; its tween slides it from x -1500 to 0 at the
			// same height over half a second. It then sends BannerAnimFinish to EndPanel.
			GameObject banner = Obj(name, end.endAnchor.transform, 0, y);
			TweenPosition slide = banner.AddComponent<TweenPosition>();
			slide.from = new Vector3(-1500, y, 0);
			slide.to = new Vector3(0, y, 0);
			slide.duration = 0.5f;
			slide.eventReceiver = end.gameObject;
			slide.callWhenFinished = "BannerAnimFinish";
			return banner;
		}

		static void Box(PrizeBox box)
		{
			Fill(box);
			// Once played, the box's mesh scales to 1.3 times in half a second, then DestoryBox is
			// sent to the box itself.
			box.meshScale.to = Vector3.one * 1.3f;
			box.meshScale.duration = 0.5f;
			box.meshScale.eventReceiver = box.gameObject;
			box.meshScale.callWhenFinished = "DestoryBox";
			// The prize effect child starts hidden.
			box.prizeEffect.gameObject.SetActive(false);
		}

		static GameObject Effect(string name)
		{
			GameObject effect = Obj(name, prefabs);
			effect.AddComponent<ParticleSystem>();
			effect.AddComponent<SpriteRenderer>();
			// Effects draw on the Foreground sorting layer.
			effect.AddComponent<SetParticleSortingLayer>().sortingLayerName = "Foreground";
			return effect;
		}

		static PlayerControl Player(string id, GameObject blood)
		{
			GameObject go = Obj("Player" + id, prefabs);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<Animator>();
			// One skin for each leg name that PlayerControl looks for.
			go.AddComponent<SwitchSkins>().skins = Enumerable.Range(0, 4).Select(i => (RuntimeAnimatorController)Asset(typeof(RuntimeAnimatorController), "skins" + i)).ToArray();
			go.AddComponent<Rigidbody2D>();
			go.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.4f);
			// The trigger reaches 0.1 beyond the 1 by 1.4 solid box on each side.
			Trigger(go, new Vector2(1.2f, 1.6f));
			go.AddComponent<AudioSource>();
			Obj("shadow", go.transform, 0, -0.7f).AddComponent<SpriteRenderer>();
			PlayerControl player = go.AddComponent<PlayerControl>();
			player.bloodAnim = blood;
			Fill(player);
			// Fill made obstacleCheck and coinAttack as child transforms: one goes 1.5 ahead of
			// the player, the other 1.2 above.
			player.obstacleCheck.localPosition = new Vector3(1.5f, 0, 0);
			player.coinAttack.localPosition = new Vector3(0, 1.2f, 0);
			// Fill created particleRun as a bare GameObject; the particle system is added here.
			player.particleRun.AddComponent<ParticleSystem>();
			return player;
		}

		static void Trigger(GameObject go, Vector2 size)
		{
			BoxCollider2D trigger = go.AddComponent<BoxCollider2D>();
			trigger.size = size;
			trigger.isTrigger = true;
		}

		static Character Character(string id, string title, string price)
		{
			Character character = Obj("Character" + id, prefabs).AddComponent<Character>();
			character.id = id;
			character.name = title;
			character.priceFormat = price;
			Obj("mesh", character.transform).AddComponent<Animator>();
			return character;
		}

		/// <summary>A pair of legs walking along the spawn point's own x axis.</summary>
		static GameObject Legs(string name, GameObject dust)
		{
			GameObject body = Obj(name, prefabs);
			BodyMove move = body.AddComponent<BodyMove>();
			move.leftLeg = Leg(body, true, 0, dust);
			// The legs start 5 apart, half of each leg's 10-unit stepLength, with the right leg
			// behind.
			move.rightLeg = Leg(body, false, -5, dust);
			return body;
		}

		static SingleLegMove Leg(GameObject body, bool left, float x, GameObject dust)
		{
			GameObject leg = Obj(left ? "LeftLeg" : "RightLeg", body.transform, x, 0);
			// The foot hangs 5 below its leg. It is on layer 8, which Session names Ground, with a
			// 2 by 2 trigger.
			GameObject foot = Obj("Foot", leg.transform, 0, -5);
			foot.tag = "Foot";
			foot.layer = 8;
			foot.AddComponent<SpriteRenderer>();
			Trigger(foot, new Vector2(2, 2));
			// A planted foot stands solid, wide enough that a runner against it stays clear of the Foot trigger.
			GameObject sole = Obj("Sole", foot.transform);
			sole.layer = 8;
			// At 3 wide against the trigger's 2, the sole reaches 0.5 past the trigger on each
			// side.
			sole.AddComponent<BoxCollider2D>().size = new Vector2(3, 2);
			SingleLegUpAndDown step = foot.AddComponent<SingleLegUpAndDown>();
			step.particleFootDust = dust;
			// The visible leg sits 4 above the foot. Its squash tween goes from 1.2 wide and 0.8
			// tall back to normal in 0.2 seconds.
			GameObject skin = Obj("Leg", foot.transform, 0, 4);
			skin.AddComponent<SpriteRenderer>();
			TweenScale squash = skin.AddComponent<TweenScale>();
			squash.from = new Vector3(1.2f, 0.8f, 1);
			squash.duration = 0.2f;
			// The leg's shadow sits 0.6 below the foot's resting height and follows the foot.
			Shadow shadow = Obj("Shadow", leg.transform, 0, -5.6f).AddComponent<Shadow>();
			shadow.gameObject.AddComponent<SpriteRenderer>();
			shadow.target = foot.transform;
			shadow.gap = 0.3f;
			Fill(shadow);
			SingleLegMove move = leg.AddComponent<SingleLegMove>();
			move.stepLength = 10;
			move.isLeft = left;
			move.upAndDownAnim = step;
			move.legObj = skin;
			move.footShadow = shadow;
			return move;
		}

		static GameObject Coin(string name)
		{
			GameObject go = Obj(name, prefabs);
			go.tag = "Coin";
			go.AddComponent<Rigidbody2D>();
			// A coin has a solid 0.4-radius circle and its own body; Pickup adds the 1 by 1
			// trigger.
			go.AddComponent<CircleCollider2D>().radius = 0.4f;
			Pickup(go);
			go.AddComponent<Coin>();
			Fill(go.AddComponent<RandSpriteRender>());
			go.AddComponent<Animator>();
			Fill(go.AddComponent<RandAnimators>());
			return go;
		}

		/// <summary>A gift rides in a holder that falls; the gift leaves it on landing or when caught.</summary>
		static GameObject Gift(string name)
		{
			GameObject holder = Obj(name, prefabs);
			// Only the holder has a Rigidbody2D; the gift child carries the colliders and the Gift
			// component, whose anim is the Animator on the same object.
			holder.AddComponent<Rigidbody2D>();
			GameObject go = Obj("Gift", holder.transform);
			go.tag = "Gift";
			go.AddComponent<CircleCollider2D>().radius = 0.5f;
			Pickup(go);
			go.AddComponent<Gift>().anim = go.AddComponent<Animator>();
			return holder;
		}

		static void Pickup(GameObject go)
		{
			Trigger(go, new Vector2(1, 1));
			go.AddComponent<SpriteRenderer>();
			// The pickup's shadow is a child of the pickup and follows it.
			CoinShadow shadow = Obj("shadow", go.transform).AddComponent<CoinShadow>();
			shadow.gameObject.AddComponent<SpriteRenderer>();
			shadow.target = go.transform;
			Fill(shadow);
		}
	}
}
