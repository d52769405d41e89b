/*
 * Drives lives, spins, the Plus purchase, infinite lives, the prize spinner and the item slots end
 * to end, then checks PlayerPrefs, what is on screen and the Host log. Each test starts from
 * Host.Reset, usually through World, which loads an overworld scene with the item list, watermark,
 * ad manager and lives counter. Time passes only through Host.Frame, so the frames that Run and
 * Click add between actions decide what the assertions see. The static counter and watermark are
 * replaced by every World call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
	static Text counter;
	static GameObject watermark;

	/// <summary>
	/// Setting transform.parent also adds the object to the parent's child list, which GetChild and
	/// Find read.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// An overworld scene with the persistent item list, the watermark, the ad manager and the lives counter.
	static void World(int lives, int spins, params int[] items)
	{
		// Static flags that other tests turn on (Plus, spinner, trash and no-touch modes) are set
		// back to off so every test starts alike.
		Host.Reset();
		GameManager.soundVolume = 3; GameManager.currentMusic = DdFn.PlayAnySoundLoop("CPIntroB", 1, 1);
		AppStore.SetBought(false);
		GameManager.isProMode = false;
		GameManager.spinnerSpinning = false;
		UIPrizeAnnounceAction.isSpinnerPrize = PauseItemAction.noTouchie = PauseItemAction.trashMode = false;
		PlayerPrefs.SetInt("CurrentLives", lives);
		PlayerPrefs.SetInt("CurrentSpins", spins);
		// Slots 0 to 2 take the given IDs in order and -1 when none is given: World(3, 0, 3, 20,
		// 21) fills all three, and World(3, 0) leaves all three empty.
		for (int i = 0; i < 3; i++) PlayerPrefs.SetInt("ItemID" + i, i < items.Length ? items[i] : -1);
		// The builder runs when Overworld01 loads, so it must be registered before LoadLevel
		// below.
		Host.AddScene("Overworld01", () =>
		{
			ItemList();
			watermark = new GameObject("Watermark");
			watermark.tag = "Watermark";
			// The watermark is built inactive and switched on only after myImage is set. Only
			// Mark0 starts active, and buying Plus is expected to turn on Mark2.
			watermark.SetActive(false);
			GameObject marks = Child(watermark, "Marks");
			for (int i = 0; i < 3; i++) Child(marks, "Mark" + i).SetActive(i == 0);
			watermark.AddComponent<WatermarkAction>().myImage = watermark.AddComponent<Image>();
			watermark.SetActive(true);
			var ads = new GameObject("UAManager");
			ads.tag = "UAManager";
			ads.AddComponent<UAManager>();
			var count = new GameObject("LifeCount");
			count.AddComponent<Animation>();
			counter = count.AddComponent<Text>();
			count.AddComponent<LifeCountAction>();
		});
		Application.LoadLevel("Overworld01");
		// One frame lets the new scene's components start before the test acts.
		Host.Frame(0.1f);
	}

	/// <summary>
	/// Seven slots sit under ItemList/Canvas/Slots, and UIItemListAction is added only after they
	/// exist; UIItemListAction.GOList is indexed by slot number. This is internal so a test can
	/// rebuild the list.
	/// </summary>
	internal static GameObject ItemList()
	{
		var list = new GameObject("ItemList");
		GameObject slots = Child(Child(list, "Canvas"), "Slots");
		for (int i = 0; i < 7; i++)
		{
			GameObject slot = Child(slots, "Slot" + i);
			slot.AddComponent<Image>();
			slot.AddComponent<Button>();
			slot.AddComponent<Animation>();
			slot.AddComponent<PauseItemAction>();
			Child(slot, "Amount").AddComponent<Text>();
		}
		list.AddComponent<UIItemListAction>();
		return list;
	}

	/// <summary>
	/// Adds 0.1 s frames until the float sum reaches seconds, so Run(2.5f) is about 25 frames.
	/// </summary>
	static void Run(float seconds) { for (float t = 0; t < seconds; t += 0.1f) Host.Frame(0.1f); }

	/// <summary>
	/// The press is held through one frame so it is seen before the release.
	/// </summary>
	static void Click()
	{
		Host.MouseDown(new Vector3(640, 360, 0));
		Host.Frame(0.1f);
		Host.MouseUp();
	}

	// Drags the spinner's crank to the height y and lets go.
	static void Pull(UISpinnerDotAction dot, float y)
	{
		// Drives both the host mouse and the dot's own press and release handlers, with a frame
		// between them. Tests expect y = 100 to start a spin and y = 300 not to.
		Host.MouseDown(new Vector3(960, y, 0));
		dot.PressMe();
		Host.Frame(0.1f);
		Host.MouseUp();
		dot.ReleaseMe();
	}

	/// <summary>
	/// Gives null when no live component of type T exists, which is how tests check that a dialogue
	/// closed.
	/// </summary>
	static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(); }

	static string Sprite(int slot) { return UIItemListAction.GOList[slot].GetComponent<Image>().sprite.name; }

	static string Amount(int slot) { return UIItemListAction.GOList[slot].GetComponentInChildren<Text>().text; }

	static UIPrizeAnnounceAction Announce() { return Find<UIPrizeAnnounceAction>(); }

	/// <summary>
	/// Turns Plus on through the restore dialogue. With the store reporting a purchase, this sets
	/// GotMonkeyPopPlus and adds 9 lives.
	/// </summary>
	static void Buy()
	{
		AppStore.SetBought(true);
		new GameObject("PlusNode").AddComponent<LevelNodePlusAction>().RestoreDialogue();
		Find<ProductAction>().PressedRestore();
	}

	[Fact]
	public void LivesRefreshTheCounterAndSpinsAddUp()
	{
		World(1, 2);
		Assert.Equal("x1", counter.text);
		// At 0 lives the counter turns red (r 0.96) and starts its animation after a frame; above
		// 0, r goes back to 0.784.
		GameManager.AddLives(-1);
		Assert.Equal("x0", counter.text);
		Assert.Equal(0.96f, counter.color.r, 3);
		Host.Frame(0.1f);
		Assert.True(counter.animation.isPlaying);
		GameManager.AddLives(3);
		Assert.Equal("x3", counter.text);
		Assert.Equal(0.784f, counter.color.r, 3);
		GameManager.AddSpins(2);
		// Spins add to the stored count: 2 + 2 = 4.
		Assert.Equal(4, PlayerPrefs.GetInt("CurrentSpins"));
	}

	[Fact]
	public void PlusButtonOffersPlusAndBuyingItTurnsPlusOn()
	{
		World(0, 0);
		var go = new GameObject("PlusButton");
		go.AddComponent<Animation>();
		Image image = go.AddComponent<Image>();
		go.AddComponent<Button>();
		var button = go.AddComponent<GetMPPButtonAction>();
		Host.Frame(0.1f);
		Assert.True(image.enabled);

		button.PressedGetMPPButton();
		ProductAction offer = Find<ProductAction>();
		// Buying while the store reports no purchase changes nothing and leaves the offer open.
		offer.PressedBuy();
		Host.Frame(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("GotMonkeyPopPlus"));
		Assert.False(GameManager.isProMode);
		Assert.NotNull(Find<ProductAction>());

		AppStore.SetBought(true);
		offer.PressedBuy();
		Host.Frame(0.1f);
		// A real purchase turns Plus on, adds 9 lives (0 to 9), gives the watermark its Plus
		// sprite with Mark2 active, and closes the offer without a notice.
		Assert.Equal(1, PlayerPrefs.GetInt("GotMonkeyPopPlus"));
		Assert.True(GameManager.isProMode);
		Assert.Equal(9, PlayerPrefs.GetInt("CurrentLives"));
		Assert.Equal("x9", counter.text);
		Assert.Equal("WatermarkPlus", watermark.GetComponent<Image>().sprite.name);
		Assert.True(watermark.transform.GetChild(0).GetChild(2).gameObject.activeSelf);
		Assert.Null(Find<ProductAction>());
		Assert.Null(GameObject.Find("GenericNoticeUI(Clone)"));
		// About a second later the button hides itself, and the log must hold no Error line.
		Run(1.1f);
		Assert.False(image.enabled);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void RestoreAsksTheStoreAndExitCloses()
	{
		World(3, 0);
		var node = new GameObject("PlusNode").AddComponent<LevelNodePlusAction>();
		node.RestoreDialogue();
		ProductAction restore = Find<ProductAction>();
		// With no purchase, restore leaves Plus off and shows a notice; PressedExit removes both
		// the dialogue and the notice.
		restore.PressedRestore();
		Host.Frame(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("GotMonkeyPopPlus"));
		Assert.NotNull(GameObject.Find("GenericNoticeUI(Clone)"));
		restore.PressedExit();
		Host.Frame(0.1f);
		Assert.Null(Find<ProductAction>());
		Assert.Null(GameObject.Find("GenericNoticeUI(Clone)"));

		node.RestoreDialogue();
		AppStore.SetBought(true);
		Find<ProductAction>().PressedRestore();
		Host.Frame(0.1f);
		// After a purchase, restore turns Plus on and adds 9 to the 3 lives, giving 12.
		Assert.Equal(1, PlayerPrefs.GetInt("GotMonkeyPopPlus"));
		Assert.Equal(12, PlayerPrefs.GetInt("CurrentLives"));
		Assert.Null(Find<ProductAction>());
	}

	[Fact]
	public void InfiniteLivesHudShowsAfterTheTitleScreen()
	{
		Host.Reset();
		PlayerPrefs.SetInt("HILActive", 1);
		// HILEnd is stored as DateTime.ToBinary text, here 30 minutes ahead.
		PlayerPrefs.SetString("HILEnd", DateTime.Now.AddMinutes(30).ToBinary().ToString());
		Host.AddScene("TitleScreen", () => new GameObject("HIL").AddComponent<InfiniteLivesManager>());
		Host.AddScene("Overworld01", () => { });
		Application.LoadLevel("TitleScreen");
		Run(1);
		Canvas canvas = Find<Canvas>();
		// On the title screen the HUD canvas stays hidden while its timer already runs, reading
		// 29:5x after about a second of frames; it shows within 0.6 s of an overworld load.
		Assert.False(canvas.enabled);
		Assert.StartsWith("29:5", Find<UIInfiniteLivesAction>().timeText.text);
		Application.LoadLevel("Overworld01");
		Run(0.6f);
		Assert.True(canvas.enabled);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void InfiniteLivesExpireStartAndExtend()
	{
		Host.Reset();
		PlayerPrefs.SetInt("HILActive", 1);
		PlayerPrefs.SetString("HILEnd", DateTime.Now.AddMinutes(-1).ToBinary().ToString());
		new GameObject("HIL").AddComponent<InfiniteLivesManager>();
		// An end one minute in the past makes the manager clear HILActive and show no HUD.
		Run(0.6f);
		Assert.Equal(0, PlayerPrefs.GetInt("HILActive"));
		Assert.Null(Find<UIInfiniteLivesAction>());

		DateTime before = DateTime.Now;
		InfiniteLivesManager.SetHILFromNow(30f);
		Assert.Equal(1, PlayerPrefs.GetInt("HILActive"));
		Assert.NotNull(Find<UIInfiniteLivesAction>());
		Assert.InRange(InfiniteLivesManager.HILEnd, before.AddMinutes(30), DateTime.Now.AddMinutes(30));
		DateTime end = InfiniteLivesManager.HILEnd;
		// A second call while active adds 15 minutes to the existing end rather than counting from
		// now, and UpdateHILEnd keeps that extended end.
		InfiniteLivesManager.SetHILFromNow(15f);
		Assert.Equal(end.AddMinutes(15), InfiniteLivesManager.HILEnd);
		InfiniteLivesManager.UpdateHILEnd();
		Assert.Equal(end.AddMinutes(15), InfiniteLivesManager.HILEnd);
	}

	[Fact]
	public void SpinnerSpendsASpinAnnouncesThePrizeAndExits()
	{
		World(3, 2);
		// Seed 1 fixes the prize, so the slot checks below hold.
		UnityEngine.Random.InitState(1);
		var button = new GameObject("SpinButton");
		button.AddComponent<Animation>();
		var ow = button.AddComponent<UISpinnerOW>();
		ow.spinCountText = button.AddComponent<Text>();
		Host.Frame(0.1f);
		ow.PressMe();
		Run(0.5f);
		UISpinnerAction spinner = Find<UISpinnerAction>();
		Assert.True(UIItemListAction.GOList[0].animation.IsPlaying("PauseItemIn"));
		Assert.False(UIItemListAction.GOList[0].GetComponent<Button>().enabled);

		UISpinnerDotAction dot = spinner.spinnerDotGO.GetComponent<UISpinnerDotAction>();
		// A pull below the line spends a spin (2 to 1). The spin lasts more than 2.6 s of frames
		// but no more than 2.8 s.
		Pull(dot, 100);
		Assert.True(GameManager.spinnerSpinning);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentSpins"));
		Run(2.6f);
		Assert.True(GameManager.spinnerSpinning);
		Run(0.2f);
		Assert.False(GameManager.spinnerSpinning);
		Assert.True(UIPrizeAnnounceAction.isSpinnerPrize);
		Assert.NotEqual("", Announce().prizeText.text);

		// This seed gives an item ID, so dismissing the announcement stores it and its amount in
		// slot 0, the first free slot.
		int prize = UIPrizeAnnounceAction.thisItemID;
		Assert.InRange(prize, 0, 21);
		Run(1.1f);
		Click();
		Run(1.2f);
		Assert.Null(Announce());
		Assert.Equal(prize, PlayerPrefs.GetInt("ItemID0"));
		Assert.Equal(UIPrizeAnnounceAction.thisItemAmount, PlayerPrefs.GetInt("ItemAmount0"));

		// Exiting must also remove this cage, re-enable the slot buttons and show the 1 spin left.
		new GameObject("Cage").AddComponent<OWCageAction>();
		spinner.PressedExit();
		Assert.True(UIItemListAction.GOList[0].animation.IsPlaying("PauseItemOut"));
		Run(2.5f);
		Assert.Null(Find<UISpinnerAction>());
		Assert.Null(Find<OWCageAction>());
		Assert.True(UIItemListAction.GOList[0].GetComponent<Button>().enabled);
		Assert.Equal("x1", ow.spinCountText.text);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void PullAboveTheLineOrWithoutSpinsDoesNotSpin()
	{
		World(3, 1);
		UnityEngine.Object.Instantiate(Resources.Load("UISpinner"));
		Run(0.5f);
		UISpinnerDotAction dot = Find<UISpinnerDotAction>();
		// A pull at y = 300 neither spins nor spends the spin.
		Pull(dot, 300);
		Assert.False(GameManager.spinnerSpinning);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentSpins"));

		PlayerPrefs.SetInt("CurrentSpins", 0);
		Run(0.5f);
		// With spins at 0, a pull that would spin does nothing, and the count text turns red (r
		// 0.96).
		Pull(dot, 100);
		Assert.False(GameManager.spinnerSpinning);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentSpins"));
		Assert.Equal(0.96f, dot.spinCountText.color.r, 3);
	}

	// Draws the prize table for 1000 seeds; checks each prize's lives, spins and amounts and returns the prizes seen.
	static Dictionary<int, int> Roll(int lives)
	{
		// Lives, spins and HILActive are reset before each draw, so effects are checked as
		// absolute values. Prizes 22, 23 and 24 add 1, 3 and 1 lives (5 lives and prize 23 must
		// give 8), 25 and 26 give 1 and 3 spins, and 24 turns on infinite lives. Prizes in the
		// table must draw tempAmount from their row, and all others leave it -1.
		var spinner = new GameObject("Spinner").AddComponent<UISpinnerAction>();
		var amounts = new Dictionary<int, int[]> {
			{ 1, new[] { 30, 60 } }, { 2, new[] { 5, 10 } }, { 3, new[] { 10, 20 } }, { 4, new[] { 8, 16 } },
			{ 5, new[] { 5, 10, 15 } }, { 6, new[] { 1, 2 } }, { 21, new[] { 5 } } };
		var seen = new Dictionary<int, int>();
		for (int seed = 0; seed < 1000; seed++)
		{
			UnityEngine.Random.InitState(seed);
			PlayerPrefs.SetInt("CurrentLives", lives);
			PlayerPrefs.SetInt("CurrentSpins", 0);
			PlayerPrefs.SetInt("HILActive", 0);
			int prize = spinner.DeterminePrize();
			seen[prize] = seen.TryGetValue(prize, out int n) ? n + 1 : 1;
			int[] livesFor = { 1, 3, 1 };
			Assert.Equal(lives + (prize >= 22 && prize <= 24 ? livesFor[prize - 22] : 0), PlayerPrefs.GetInt("CurrentLives"));
			Assert.Equal(prize == 25 ? 1 : prize == 26 ? 3 : 0, PlayerPrefs.GetInt("CurrentSpins"));
			Assert.Equal(prize == 24 ? 1 : 0, PlayerPrefs.GetInt("HILActive"));
			if (amounts.ContainsKey(prize)) Assert.Contains(spinner.tempAmount, amounts[prize]);
			else Assert.Equal(-1, spinner.tempAmount);
		}
		return seen;
	}

	[Fact]
	public void PrizeTableBranches()
	{
		World(5, 0);
		Dictionary<int, int> seen = Roll(5);
		// At 5 lives every prize 1-6 and 20-27 must appear and none of 7-19, with prize 27 drawn
		// 40 to 90 times in 1000. At 0 lives, 22 and 23 together take 550 to 750 draws.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 20, 21, 22, 23, 24, 25, 26, 27 }, seen.Keys.OrderBy(k => k));
		Assert.InRange(seen[27], 40, 90);
		seen = Roll(0);
		Assert.InRange(seen[22] + seen[23], 550, 750);
	}

	[Fact]
	public void PlusSwapsLivesAndAdPrizes()
	{
		World(5, 0);
		Buy();
		Dictionary<int, int> seen = Roll(5);
		// With Plus at 5 lives, prizes 22, 23, 24 and 27 never appear, but at 0 lives the life
		// prizes keep their share.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 20, 21, 25, 26 }, seen.Keys.OrderBy(k => k));
		seen = Roll(0);
		Assert.InRange(seen[22] + seen[23], 550, 750);
	}

	[Fact]
	public void StoredPrizeTakesTheFirstFreeSlot()
	{
		World(3, 0, 3);
		Host.Frame(0.1f);
		// Slot 3 is locked without Plus and shows ItemIcon99; the trash test also reads 99 from
		// ItemID3.
		Assert.Equal("CoconutIcon3", Sprite(0));
		Assert.Equal("ItemIcon99", Sprite(3));
		// Prize 5 goes to slot 1, the first empty slot, with amount x1; slot 2 stays blank, and
		// noTouchie stays on after the announcement closes.
		GameManager.TouchPrize(5, Vector3.zero);
		Run(1.1f);
		Click();
		Assert.True(UIItemListAction.GOList[1].animation.IsPlaying("PauseItemOut"));
		Run(1.2f);
		Assert.Null(Announce());
		Assert.Equal(3, PlayerPrefs.GetInt("ItemID0"));
		Assert.Equal(5, PlayerPrefs.GetInt("ItemID1"));
		Assert.Equal("CoconutIcon5", Sprite(1));
		Assert.Equal("x1", Amount(1));
		Assert.Equal("BlankIcon", Sprite(2));
		Assert.True(PauseItemAction.noTouchie);
	}

	[Fact]
	public void FullSlotsOpenTheTrashAndTossThePrize()
	{
		World(3, 0, 3, 20, 21);
		// All three slots are full, so the announcement opens its trash, with trashMode on and
		// noTouchie off.
		GameManager.TouchPrize(4, Vector3.zero);
		Run(1.1f);
		Click();
		UIPrizeAnnounceAction announce = Announce();
		Assert.True(announce.trashTopImage.enabled);
		Assert.True(PauseItemAction.trashMode);
		Assert.False(PauseItemAction.noTouchie);
		// The first press moves the announcement to state 2. The second, 1.1 s later, discards the
		// prize, so the stored items stay 3, 20, 21 and the locked 99.
		announce.PressTrashey();
		Assert.Equal(2, announce.state);
		Run(1.1f);
		announce.PressTrashey();
		Assert.False(UIItemListAction.GOList[0].GetComponent<Button>().enabled);
		Run(2.5f);
		Assert.Null(Announce());
		Assert.Equal(new[] { 3, 20, 21, 99 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("ItemID" + i)));
		Assert.Equal("ItemIcon20", Sprite(1));
		Assert.False(PauseItemAction.trashMode);
	}

	[Fact]
	public void InTrashModeASlotPressSwapsInThePrize()
	{
		World(3, 0, 3, 20, 21);
		GameManager.TouchPrize(4, Vector3.zero);
		Run(1.1f);
		Click();
		Run(1.1f);
		// In trash mode, pressing slot 1 puts prize 4 there in place of item 20, with amount 1.
		UIItemListAction.GOList[1].GetComponent<PauseItemAction>().PressMe();
		Assert.Equal("CoconutIcon4", Sprite(1));
		Run(2.5f);
		Assert.Null(Announce());
		Assert.Equal(new[] { 3, 4, 21, 99 }, Enumerable.Range(0, 4).Select(i => PlayerPrefs.GetInt("ItemID" + i)));
		Assert.Equal(1, PlayerPrefs.GetInt("ItemAmount1"));
	}

	[Fact]
	public void PlusOpensSlotsThreeToSix()
	{
		World(3, 0, 3, 20, 21);
		Buy();
		// A frame lets the destroy take effect before the list is rebuilt with Plus on. Slots 3-6
		// then read -1 or blank, so prize 4 lands in slot 3.
		UnityEngine.Object.Destroy(GameObject.Find("ItemList"));
		Host.Frame(0.1f);
		ItemList();
		Host.Frame(0.1f);
		Assert.Equal(-1, PlayerPrefs.GetInt("ItemID3"));
		Assert.Equal("BlankIcon", Sprite(6));
		GameManager.TouchPrize(4, Vector3.zero);
		Run(1.1f);
		Click();
		Run(1.2f);
		Assert.Equal(4, PlayerPrefs.GetInt("ItemID3"));
	}

	[Fact]
	public void CloudGivesItsPrizeOnce()
	{
		World(2, 0);
		var cloud = new GameObject("Cloud").AddComponent<CloudAction>();
		cloud.givePrize = 23;
		// Prize 23 pays 3 lives at once (2 to 5) and slides the item list in. A second touch of
		// the same cloud opens no second announcement.
		cloud.ApplyTouch(new Vector4(1, 0, 0, 0));
		Assert.Equal(5, PlayerPrefs.GetInt("CurrentLives"));
		Assert.Equal("Extra Life!   (x3)", Announce().prizeText.text);
		Assert.True(PauseItemAction.noTouchie);
		Assert.True(UIItemListAction.GOList[0].animation.IsPlaying("PauseItemIn"));
		cloud.ApplyTouch(new Vector4(1, 0, 0, 0));
		Assert.Single(UnityEngine.Object.FindObjectsOfType<UIPrizeAnnounceAction>());
		Run(1.1f);
		Click();
		Run(1.2f);
		Assert.Null(Announce());
		// A lives prize is not stored as an item, so slot 0 stays -1.
		Assert.Equal(-1, PlayerPrefs.GetInt("ItemID0"));
	}

	[Fact]
	public void CloudSpinsAndInfiniteLivesArePaid()
	{
		World(2, 0);
		// Prize 25 pays 1 spin, and prize 24 pays 1 life (2 to 3) and turns on infinite lives.
		foreach (int prize in new[] { 25, 24 })
		{
			var cloud = new GameObject("Cloud").AddComponent<CloudAction>();
			cloud.givePrize = prize;
			cloud.ApplyTouch(new Vector4(1, 0, 0, 0));
		}
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentSpins"));
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentLives"));
		Assert.Equal(1, PlayerPrefs.GetInt("HILActive"));
	}

	[Fact]
	public void AdPrizeRunsAnAdThatFailsToLoad()
	{
		World(2, 0);
		// Prize 27 runs an ad for the reward held in AdPrizeID. The ad fails to load, so the
		// reward is cleared to -1, a failure notice shows and lives stay at 2.
		PlayerPrefs.SetInt("AdPrizeID", 22);
		GameManager.TouchPrize(27, Vector3.zero);
		Run(1.1f);
		Click();
		Run(1.2f);
		Assert.Null(Announce());
		Assert.Equal(-1, PlayerPrefs.GetInt("AdPrizeID"));
		Assert.StartsWith("Ad failed to load!", GameObject.Find("GenericNoticeUI(Clone)").GetComponent<GenericNoticeUIAction>().noticeText.text);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLives"));
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void PlusKeepsLivesWhenTheChopperCrashes()
	{
		World(3, 0);
		Buy();
		// The crash clip gets 4 s so that Run(4) reaches its end. The last play of 0101 is marked
		// lose, yet with Plus the lives stay at 12 (3 plus Buy's 9).
		Host.ClipLength("ChopperCrash", 4);
		PlayerPrefs.SetInt("LevelUnlocked0102", 1);
		GameManager.lastPlayAchievements = new[] { "lose" };
		GameManager.levelIDString = "0101";
		new GameObject("OverWorldManager").AddComponent<OverWorldManager>();
		var player = new GameObject("Player");
		GameObject chopper = Child(player, "Chopper");
		chopper.AddComponent<Animation>();
		for (int i = 0; i < 3; i++) Child(chopper, "Part" + i);
		player.AddComponent<OWPlayerAction>();
		Run(4);
		Assert.NotNull(GameObject.Find("ExplosionAPrefab(Clone)"));
		Assert.Equal(12, PlayerPrefs.GetInt("CurrentLives"));
	}
}
