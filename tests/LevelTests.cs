/*
 * Plays whole matches of the Level0101 scene from end to end. Level registers a builder with Host
 * that lays out the camera, ground, two escape points, bananas, input and player, then runs the
 * test's own setup. The Almighty is created inactive so the test's rules are set before it wakes,
 * and then the scene is loaded. Tests step frames with Frames, Until or Host.Frame, get past the
 * objectives and countdown with StartMatch, and throw coconut types with Throw. They then read the
 * static counters on GameManager and MonkPlayerControl and the progress saved in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Action = System.Action;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// Records ApplyTouch, as clouds, the sun and bushes receive it.
public class TouchRecorder : MonoBehaviour
{
	public int touches;
	void ApplyTouch(Vector4 v) { touches++; }
}

public class LevelTests
{
	/// <summary>
	/// The player made by the most recent scene load; it is replaced every time the builder runs.
	/// </summary>
	static MonkPlayerControl player;

	// Level0101: camera, ground, two escape points, bananas, then extra, then the Almighty with its rules set before Awake.
	static void Level(int mode, int bananas, Action extra = null, System.Action<Almighty> rules = null)
	{
		Host.Reset();
		GameManager.soundVolume = 3; GameManager.currentMusic = DdFn.PlayAnySoundLoop("CPIntroB", 1, 1);
		// A fixed seed keeps random spawns, rolls and chains the same on every run.
		Random.InitState(3);
		GameManager.metalMonkeyMode = GameManager.perfectPlayerActive = false;
		// One ammo slot per coconut type, 0 to 6, all empty; Throw fills a slot before it fires.
		MonkPlayerControl.currentAmmo = new int[7];
		MonkPlayerControl.currentCoconut = 0;
		MonkPlayerControl.fireRecover = 0;
		// The builder runs on every Application.LoadLevel call, so reloading the level rebuilds
		// all of this, Almighty included.
		Host.AddScene("Level0101", () =>
		{
			var cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.transform.position = new Vector3(0, 12, -14);
			cam.transform.LookAt(Vector3.zero);
			Box("Ground", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
			new GameObject("Escape") { tag = "Escape" }.transform.position = new Vector3(-3, 0.75f, 4);
			new GameObject("Escape") { tag = "Escape" }.transform.position = new Vector3(1, 0.75f, 4);
			// Bananas are spaced one unit apart from x -1: two bananas sit at x -1 and x 0.
			for (int i = 0; i < bananas; i++) Banana(new Vector3(i - 1, 0.5f, 0));
			new GameObject("InputPlus").AddComponent<InputPlus>();
			var p = new GameObject("Player");
			p.transform.position = new Vector3(0, 2, -8);
			player = p.AddComponent<MonkPlayerControl>();
			extra?.Invoke();
			var go = new GameObject("Almighty");
			// Kept inactive until the rules are set, so the Almighty's Awake sees the test's mode,
			// timer and spare choice.
			go.SetActive(false);
			var almighty = go.AddComponent<Almighty>();
			almighty.gameMode = mode;
			// Both are set to 100 here; the poo test lowers them to 0 and sees poo within two
			// frames.
			almighty.pooRateMin = almighty.pooRateMax = 100;
			rules?.Invoke(almighty);
			go.SetActive(true);
		});
		Application.LoadLevel("Level0101");
	}

	static GameObject Box(string name, Vector3 at, Vector3 size)
	{
		var go = new GameObject(name);
		go.transform.position = at;
		go.transform.localScale = size;
		go.AddComponent<Collider>();
		return go;
	}

	static BananaGoal Banana(Vector3 at)
	{
		var banana = Box("Banana", at, Vector3.one * 0.5f);
		banana.tag = "Banana";
		// A banana is a kinematic trigger with a renderer, so monkeys can pass into it without
		// pushing it.
		banana.collider.isTrigger = true;
		banana.AddComponent<Rigidbody>().isKinematic = true;
		banana.AddComponent<Renderer>();
		return banana.AddComponent<BananaGoal>();
	}

	static MonkeyAction Monkey(Vector3 at, int type = 0)
	{
		var monkey = Box("Monkey", at, Vector3.one);
		monkey.tag = "Monkey";
		monkey.AddComponent<Animation>();
		monkey.AddComponent<Rigidbody>();
		var body = new GameObject("Body");
		body.AddComponent<Renderer>();
		body.AddComponent<MonkeySquash>();
		body.transform.parent = monkey.transform;
		// Kept inactive while MonkeyAction is added, so monkeyType is already set when it wakes.
		monkey.SetActive(false);
		var m = monkey.AddComponent<MonkeyAction>();
		m.monkeyType = type;
		monkey.SetActive(true);
		return m;
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

	/// <summary>
	/// Unlike the actor tests' Tap, no frame follows the release, so the caller's next frame is the
	/// one that reads it.
	/// </summary>
	static void Tap(Vector3 screen) { Host.MouseDown(screen); Host.Frame(); Host.MouseUp(); }

	// Taps the objectives away and waits out the countdown.
	static void StartMatch()
	{
		// 90 frames let the objectives come up; the tap dismisses them, and then up to 300 frames
		// are allowed for the countdown to finish.
		Frames(90);
		Tap(Vector3.zero);
		for (int i = 0; i < 300 && !GameManager.matchStarted; i++) Host.Frame();
		Assert.True(GameManager.matchStarted);
		Host.Frame();
	}

	static void Throw(int type, Vector3 at)
	{
		MonkPlayerControl.currentCoconut = type;
		// Five rounds are enough for every throw below; a type that throws several coconuts at
		// once uses one round per tap.
		MonkPlayerControl.currentAmmo[type] = 5;
		Tap(Camera.main.WorldToScreenPoint(at));
	}

	static T[] All<T>() where T : Object { return Object.FindObjectsOfType<T>(); }

	/// <summary>
	/// Checks the whole Host.Log, so an error from any earlier frame of the test fails it.
	/// </summary>
	static void NoErrors() { foreach (string l in Host.Log) if (l.StartsWith("Error")) Assert.Fail(l); }

	[Fact]
	public void MatchStartsAfterObjectivesAndCountdown()
	{
		Level(0, 2, () => Monkey(new Vector3(8, 0.5f, 8)));
		Graphic white = GameObject.Find("ScreenWhitePanel").GetComponent<Image>();
		Frames(10);
		// Ten frames in, the white panel is still fully opaque; by frame 110 it has faded out.
		Assert.Equal(1f, white.color.a);
		var objectives = All<UIObjectivesAction>().Single();
		Assert.StartsWith("Banana", objectives.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
		Assert.Equal("Defend  the  bananas!", objectives.transform.GetChild(0).GetChild(1).GetComponent<Text>().text);
		Frames(100);
		Assert.True(white.color.a < 0.01f);
		// Before the match starts, the monkey waits in state -1.
		Assert.Equal(-1f, All<MonkeyAction>()[0].state);
		Tap(Vector3.zero);
		Frames(150);
		// 150 frames after the objectives are tapped away the countdown is still running; 60
		// frames later the match is on, coconuts are enabled and the countdown is gone.
		Assert.False(GameManager.matchStarted);
		Assert.Single(All<UICountDown>());
		Frames(60);
		Assert.True(GameManager.matchStarted);
		Assert.False(GameManager.disableCoconuts);
		Assert.Empty(All<UICountDown>());
		NoErrors();
	}

	[Fact]
	public void ObjectivesTellTheRulesAndShowTheSparedMonkey()
	{
		// Mode 2 with ten monkeys and a timed 60-second match; spareThisMonkey 1 names monkey type
		// 1 as the one not to hit.
		Level(2, 0, () => { for (int i = 0; i < 10; i++) Monkey(new Vector3(i - 5, 0.5f, 8)); }, a => { a.isTimed = true; a.matchTimer = 60; a.spareThisMonkey = 1; });
		GameManager.metalMonkeyMode = true;
		Frames(10);
		Text[] texts = All<UIObjectivesAction>()[0].GetComponentsInChildren<Text>();
		Assert.Equal("Primate Punishment! (On The Clock)", texts[0].text);
		// The objective text fills in the defeat target and the time, adds the spare line, and
		// adds a Metal Monkey Mode line because the flag is set after the load but before the
		// first frame.
		Assert.Equal("Defeat  9  monkeys  in  60  seconds!\nBut  DON'T  hit:                     !\nMetal  Monkey  Mode!", texts[1].text);
		// In metal monkey mode the monkeys start with 3 health.
		Assert.Equal(3f, All<MonkeyAction>()[0].health);
		Frames(80);
		// The spared monkey is shown with the objectives and removed once they are tapped away.
		Assert.Single(All<NoKillMonkAction>());
		Tap(Vector3.zero);
		Frames(60);
		Assert.Empty(All<NoKillMonkAction>());
		NoErrors();
	}

	[Fact]
	public void DefeatTargetAndBananaTotalAreSetOnTheFifthFrame()
	{
		Level(0, 3, () => { for (int i = 0; i < 10; i++) Monkey(new Vector3(i - 5, 0.5f, 8)); });
		Frames(4);
		// The level's banana total is saved on the fifth frame and not before.
		Assert.Equal(0, PlayerPrefs.GetInt("AllBananasInLevel0101"));
		Host.Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("AllBananasInLevel0101"));
		Assert.Equal(9, GameManager.monkeyDefeatTarget);
		// A second load in the same test: with three holes and ten monkeys in mode 1, the target
		// becomes 8, where mode 0 with ten monkeys gave 9.
		Level(1, 0, Holes(() => { for (int i = 0; i < 10; i++) Monkey(Vector3.zero); }));
		Frames(6);
		Assert.Equal(8, GameManager.monkeyDefeatTarget);
		Assert.Equal("Holey Monkeys!", All<UIObjectivesAction>()[0].GetComponentsInChildren<Text>()[0].text);
	}

	static Action Holes(Action then)
	{
		return () =>
		{
			// Three holes at x -4, 0 and 4, all at height 2; they are built before the monkeys so
			// that the holes exist when the monkeys are set up.
			for (int i = 0; i < 3; i++) Box("Hole", new Vector3(i * 4 - 4, 2, 2), Vector3.one * 0.6f).tag = "Hole";
			then();
		};
	}

	[Fact]
	public void ProtectBananasIsLostWhenTheBananasAreGone()
	{
		Level(0, 2, () => Monkey(new Vector3(8, 0.5f, 8)));
		Frames(6);
		// DestroyMe(true) removes the last monkey as a defeat; losing every banana in the same
		// frame still ends in a loss.
		All<MonkeyAction>()[0].DestroyMe(true);
		foreach (var b in All<BananaGoal>()) b.BananaLost(0);
		Host.Frame();
		Assert.True(GameManager.matchLost);
		Assert.Equal(new[] { "lose" }, GameManager.lastPlayAchievements);
		Assert.Single(All<UILoseAction>());
		UISineAction doors = All<UISineAction>().Single();
		Host.Frame();
		doors.SendMessage("ApplyOpen");
		Frames(10);
		// The lose screen's doors only open on ApplyOpen, and ten frames later the opening clip is
		// at least 0.19 seconds in.
		Assert.True(doors.animation.IsPlaying("SineOpen"));
		Assert.True(doors.animation["SineOpen"].time >= 0.19f);
		// A lost level saves no progress at all.
		Assert.Equal(0, PlayerPrefs.GetInt("LevelBeaten0101"));
		Assert.Equal(0, PlayerPrefs.GetInt("HighScore0101"));
		Assert.Equal(0, PlayerPrefs.GetInt("BananasTaken0101"));
		NoErrors();
	}

	[Fact]
	public void ProtectBananasIsWonWhenTheMonkeysAreGoneAndSavesProgress()
	{
		Level(0, 3, () => Monkey(new Vector3(8, 0.5f, 8)));
		// Progress saved before the match, which the win should raise.
		PlayerPrefs.SetInt("BananasTaken0101", 1);
		PlayerPrefs.SetInt("AllBananasTaken", 5);
		PlayerPrefs.SetInt("HighScore0101", 5);
		Frames(6);
		// With three bananas placed, yellowBananaCount is 2 after six frames.
		Assert.Equal(2, GameManager.yellowBananaCount);
		All<MonkeyAction>()[0].DestroyMe(true);
		Host.Frame();
		Assert.False(GameManager.matchLost);
		Assert.True(GameManager.matchEnded);
		Assert.Single(All<UIWinAction>());
		Assert.Equal(1, PlayerPrefs.GetInt("LevelBeaten0101"));
		Assert.Equal(10, PlayerPrefs.GetInt("HighScore0101"));
		Assert.Equal(3, PlayerPrefs.GetInt("BananasTaken0101"));
		// The overall count only grows by the new bananas taken: 5 + (3 - 1) = 7. The high score
		// of 5 is replaced by the new 10.
		Assert.Equal(7, PlayerPrefs.GetInt("AllBananasTaken"));
		var count = new GameObject("Count").AddComponent<BananaCountAction>();
		count.myText = count.gameObject.AddComponent<Text>();
		Host.Frame();
		Assert.Equal("x7", count.myText.text);
		NoErrors();
	}

	[Fact]
	public void TimedProtectBananasIsWonWhenTheClockRunsOut()
	{
		// A one-second clock with one monkey that never reaches the banana.
		Level(0, 1, () => Monkey(new Vector3(8, 0.5f, 8)), a => { a.isTimed = true; a.matchTimer = 1; });
		StartMatch();
		Frames(40);
		Assert.False(GameManager.matchEnded);
		Frames(20);
		// The clock stops at exactly 0 and the match is won even though the monkey is still alive.
		Assert.Equal(0f, GameManager.matchTimer);
		Assert.True(GameManager.matchEnded && !GameManager.matchLost);
		Assert.Equal(1, GameManager.monkeyCount);
	}

	[Theory]
	[InlineData(false, 2, true)]
	[InlineData(false, 1, false)]
	[InlineData(true, 2, true)]
	[InlineData(true, 1, false)]
	public void DefeatMonkeysNeedsTheTarget(bool timed, int kills, bool won)
	{
		// Three monkeys give a defeat target of 2 in mode 2.
		Level(2, 0, () => { for (int i = 0; i < 3; i++) Monkey(new Vector3(i * 3 - 3, 0.5f, 8)); }, a => { a.isTimed = timed; a.matchTimer = 1; });
		Frames(6);
		Assert.Equal(2, GameManager.monkeyDefeatTarget);
		MonkeyAction[] monkeys = All<MonkeyAction>();
		for (int i = 0; i < kills; i++) monkeys[i].DestroyMe(true);
		// Untimed, the leftover monkeys are removed without counting as defeats, which empties the
		// level and ends it; timed, the one-second clock ends it instead.
		if (!timed) for (int i = kills; i < 3; i++) monkeys[i].DestroyMe(false);
		else StartMatch();
		Frames(60);
		Assert.True(GameManager.matchEnded);
		Assert.Equal(!won, GameManager.matchLost);
		Assert.Equal(won ? 1 : 0, PlayerPrefs.GetInt("LevelBeaten0101"));
	}

	[Fact]
	public void HoleyMonkeysHopBetweenHolesAndEscape()
	{
		Level(1, 0, Holes(() => { for (int i = 0; i < 5; i++) Monkey(Vector3.zero); }));
		StartMatch();
		MonkeyAction m = All<MonkeyAction>()[0];
		// Holey monkeys start the match in state 15 and are above the holes' height of 2 within 20
		// frames.
		Assert.Equal(15f, m.state);
		Frames(20);
		Assert.True(m.transform.position.y > 2.5f);
		Frames(100);
		// All five leave through the holes without any defeats, so the match is lost.
		Assert.Equal(0, GameManager.monkeyCount);
		Assert.Equal(0, GameManager.monkeysDefeated);
		Assert.True(GameManager.matchLost);
		NoErrors();
	}

	[Fact]
	public void TheSpiderMonkeyTakesAHoleAndGivesItBack()
	{
		// Both monkeys are of type 5, the spider, and are kinematic so gravity does not pull them
		// from their perch.
		Level(1, 0, Holes(() => { for (int i = 0; i < 2; i++) Monkey(Vector3.zero, 5).rigidbody.isKinematic = true; }));
		Host.Frame();
		// After one frame, hole 2 is held by the first spider.
		Assert.Equal(2, GameManager.holeBlacklistIndex);
		MonkeyAction[] spiders = All<MonkeyAction>();
		StartMatch();
		Frames(60);
		// A held hole grows from 0.6 to 1.2 on x.
		Assert.Equal(1.2f, GameManager.holeGOArray[2].transform.localScale.x, 3);
		// The second spider waits beneath the held hole, then takes it once the first gives it back.
		Assert.Equal(new[] { 0.79f, 1.79f }, spiders.Select(m => (float)System.Math.Round(m.transform.position.y, 2)).OrderBy(y => y));
		Until(() => GameManager.monkeyCount == 1);
		Frames(60);
		Assert.Equal(1.79f, All<MonkeyAction>()[0].transform.position.y, 3);
		Until(() => GameManager.monkeyCount == 0);
		// When the last spider is gone the hole is released and returns to its size of 0.6.
		Assert.Equal(-1, GameManager.holeBlacklistIndex);
		Assert.Equal(0.6f, GameManager.holeGOArray[2].transform.localScale.x);
		NoErrors();
	}

	[Fact]
	public void HittingTheSparedMonkeyLosesTheMatch()
	{
		Level(2, 0, () => { Monkey(new Vector3(-3, 0.5f, 8), 1); Monkey(new Vector3(3, 0.5f, 8)); }, a => a.spareThisMonkey = 1);
		StartMatch();
		MonkeyAction spared = All<MonkeyAction>().First(m => m.monkeyType == 1);
		// A hit it survives flashes, then leaves its red tint.
		spared.gameObject.SendMessage("ApplyDamage", new Vector4(1, 0, 0, 0));
		Frames(20);
		Assert.Equal(new Color(0.5f, 0, 0, 1), spared.GetComponentInChildren<Renderer>().material.GetColor("_FlashColor"));
		// Ten damage kills the spared monkey; the match is then lost and spareThisMonkey is set to
		// -2.
		spared.gameObject.SendMessage("ApplyDamage", new Vector4(10, 0, 0, 0));
		for (int i = 0; i < 300 && !GameManager.matchEnded; i++) Host.Frame();
		Assert.Equal(-2, GameManager.spareThisMonkey);
		Assert.True(GameManager.matchLost);
		Assert.Single(All<UILoseAction>());
		// The spared monkey earns no score and is left out of monkeysTotal.
		Assert.Equal(0, GameManager.matchScore);
		Assert.Equal(0, GameManager.monkeysTotal);
		NoErrors();
	}

	[Fact]
	public void KillsOfTheSameTypeDoubleTheScoreUpToFourTimes()
	{
		// Six monkeys of type 2 and then one of type 0.
		Level(2, 0, () => { for (int i = 0; i < 7; i++) Monkey(new Vector3(i - 3, 0.5f, 8), i < 6 ? 2 : 0); });
		Frames(6);
		// Each kill of the same type doubles the last one up to four times: 70 × 2^4 = 1120, after
		// which it stays at 1120; the type 0 kill scores its own 10.
		int[] expected = { 70, 140, 280, 560, 1120, 1120, 10 };
		MonkeyAction[] monkeys = All<MonkeyAction>();
		for (int i = 0; i < 7; i++)
		{
			int before = GameManager.matchScore;
			monkeys[i].DestroyMe(true);
			Assert.Equal(expected[i], GameManager.matchScore - before);
		}
		Assert.Equal(7, GameManager.monkeysDefeated);
	}

	static MonkeyAction ReadyMonkey(Vector3 at)
	{
		// A single monkey at the given spot and one banana at x -1, 30 frames after the match
		// starts.
		Level(0, 1, () => Monkey(at));
		StartMatch();
		Frames(30);
		return All<MonkeyAction>()[0];
	}

	[Fact]
	public void ATapThrowsACoconutThatHitsTheMonkey()
	{
		MonkeyAction m = ReadyMonkey(new Vector3(0, 0.5f, 4));
		Tap(Camera.main.WorldToScreenPoint(m.transform.position));
		Assert.Single(All<MonkCoconutControl>());
		Assert.Equal(1, GameManager.coconutsThrown);
		// Throwing with the slot already at 0 leaves ammo for type 0 at -1.
		Assert.Equal(-1, MonkPlayerControl.currentAmmo[0]);
		Frames(10);
		Assert.Empty(All<MonkCoconutControl>());
		// One coconut hit leaves the monkey on 1 health and counts one monkey hit.
		Assert.Equal(1f, m.health);
		Assert.Equal(1, GameManager.coconutMonkeyHitCount);
		// Only one of these two back-to-back taps throws, so the throw count reaches 2 and not 3.
		Tap(Camera.main.WorldToScreenPoint(m.transform.position));
		Tap(Camera.main.WorldToScreenPoint(m.transform.position));
		Assert.Equal(2, GameManager.coconutsThrown);
		for (int i = 0; i < 200 && GameManager.monkeyCount > 0; i++) Host.Frame();
		Assert.Equal(0, GameManager.monkeyCount);
		Assert.Equal(1, GameManager.monkeysDefeated);
		NoErrors();
	}

	[Fact]
	public void CoconutTypesKeepTheirRulesOfFire()
	{
		MonkeyAction m = ReadyMonkey(new Vector3(0, 0.5f, 4));
		Throw(2, Vector3.zero);
		MonkPlayerControl.currentAmmo[2] = 0;
		Frames(5);
		MonkPlayerControl.currentCoconut = 2;
		// A tap with type 2 selected but its ammo at 0 switches back to type 0 and throws that.
		Tap(Camera.main.WorldToScreenPoint(Vector3.zero));
		Assert.Equal(0, MonkPlayerControl.currentCoconut);
		Assert.Equal(2, GameManager.coconutsThrown);
		Frames(5);
		MonkPlayerControl.currentCoconut = 1;
		MonkPlayerControl.currentAmmo[1] = 10;
		// Held for 20 frames, type 1 throws more than twice, and each coconut uses one round.
		Host.MouseDown(Camera.main.WorldToScreenPoint(Vector3.zero));
		Frames(20);
		Host.MouseUp();
		int held = GameManager.coconutsThrown - 2;
		Assert.True(held > 2);
		Assert.Equal(10 - held, MonkPlayerControl.currentAmmo[1]);
		Frames(5);
		Throw(3, Vector3.zero);
		Host.Frame();
		// One type 3 tap throws four coconuts scaled to 0.8 and uses one round, so 5 becomes 4.
		Assert.Equal(4, All<MonkCoconutControl>().Count(c => c.transform.localScale.x == 0.8f));
		Assert.Equal(4, MonkPlayerControl.currentAmmo[3]);
		Frames(160);
		GameManager.isNuking = true;
		// While a nuke is active, a type 6 tap throws nothing and uses no ammo.
		Throw(6, new Vector3(5, 0, 5));
		Assert.Empty(All<MonkCoconutControl>());
		Assert.Equal(5, MonkPlayerControl.currentAmmo[6]);
		NoErrors();
	}

	[Fact]
	public void TapsOnCloudsAndTheSunThrowNothing()
	{
		TouchRecorder cloud = null, sun = null, bush = null;
		Level(0, 1, () =>
		{
			Monkey(new Vector3(8, 0.5f, 8));
			(cloud = Box("Cloud", new Vector3(-4, 4, 0), Vector3.one).AddComponent<TouchRecorder>()).tag = "Cloud";
			(sun = Box("Sun", new Vector3(4, 4, 0), Vector3.one).AddComponent<TouchRecorder>()).tag = "Sun";
			(bush = Box("Bush", new Vector3(0, 0.5f, -3), Vector3.one).AddComponent<TouchRecorder>()).tag = "Bush";
		});
		StartMatch();
		foreach (var t in new[] { cloud, sun, bush })
		{
			Frames(5);
			Tap(Camera.main.WorldToScreenPoint(t.transform.position));
			// Each target gets exactly one touch.
			Assert.Equal(1, t.touches);
		}
		// Exactly one coconut flies across the three taps: the cloud and sun taps throw nothing,
		// and the bush tap still throws.
		Assert.Equal(1, GameManager.coconutsThrown);
		Assert.Single(All<MonkCoconutControl>());
	}

	[Fact]
	public void ThePerfectPlayerAimsAndThrowsByItself()
	{
		MonkeyAction m = ReadyMonkey(new Vector3(3, 0.5f, 4));
		GameManager.perfectPlayerActive = true;
		Frames(60);
		// With no taps at all, the perfect player throws more than once, hits, and defeats the
		// monkey within 60 frames.
		Assert.True(GameManager.coconutsThrown > 1);
		Assert.True(GameManager.coconutMonkeyHitCount > 0);
		Assert.Equal(1, GameManager.monkeysDefeated);
	}

	[Fact]
	public void TheRockonutRollsAndHurtsAroundItOnItsFirstCollision()
	{
		MonkeyAction m = ReadyMonkey(new Vector3(0, 0.5f, -3));
		Throw(2, m.transform.position);
		MonkCoconutControl c = All<MonkCoconutControl>()[0];
		// The rockonut enters state 1 on its first collision, turns on its first two children and
		// hurts the monkey enough to take its health below 0.
		for (int i = 0; i < 50 && c.state == 0; i++) Host.Frame();
		Assert.Equal(1f, c.state);
		Assert.True(c.transform.GetChild(0).gameObject.activeSelf && c.transform.GetChild(1).gameObject.activeSelf);
		Assert.True(m.health < 0);
		Vector3 v = c.rigidbody.velocity;
		// It then rolls on at a ground speed of 7.
		Assert.Equal(7f, new Vector3(v.x, 0, v.z).magnitude, 3);
	}

	[Fact]
	public void TheElectronutChainsToMonkeysOfTheSameName()
	{
		Level(2, 0, () => { for (int i = 0; i < 3; i++) Monkey(new Vector3(i * 3 - 3, 0.5f, 4)); });
		StartMatch();
		Frames(30);
		MonkeyAction[] monkeys = All<MonkeyAction>();
		// Aimed at the middle monkey; the other two share its object name, "Monkey", which the
		// chain goes by.
		Throw(4, monkeys[1].transform.position);
		MonkCoconutControl c = All<MonkCoconutControl>()[0];
		for (int i = 0; i < 20 && c.state == 0; i++) Host.Frame();
		Assert.Equal(2f, c.state);
		Frames(30);
		Assert.All(monkeys, m => Assert.True(m.health <= 0));
		// Within 30 frames all three monkeys are at or below 0 health, and the electronut has
		// destroyed itself.
		Assert.False(c);
	}

	[Fact]
	public void TheExplonutMakesAFriendlyExplosion()
	{
		MonkeyAction m = ReadyMonkey(new Vector3(0, 0.5f, 4));
		Throw(5, m.transform.position);
		Frames(10);
		// The explonut leaves a friendly explosion that kills the monkey.
		Assert.True(All<MonkExplosion>().Single().isFriendly);
		Assert.True(m.health < 0);
		Assert.Equal(0, GameManager.coconutMonkeyHitCount);
		// Neither the hit count nor the throw count goes up, and the banana survives.
		Assert.Equal(0, GameManager.coconutsThrown);
		Assert.Equal(1, GameManager.bananaCount);
	}

	[Fact]
	public void TheNukonutAimsAtTheCentreAndNukesEveryMonkey()
	{
		Level(2, 0, () => { Monkey(new Vector3(-6, 0.5f, 8)); Monkey(new Vector3(6, 0.5f, 8)); }, a => { a.isTimed = true; a.matchTimer = 60; });
		StartMatch();
		Throw(6, new Vector3(9, 0, 9));
		MonkCoconutControl c = All<MonkCoconutControl>()[0];
		// The tap was at (9, 0, 9), yet shootDir is this fixed direction, so the tap point does
		// not steer the nukonut.
		Assert.Equal(-new Vector3(0, 2.4f, -8).normalized, c.shootDir);
		for (int i = 0; i < 100 && !GameManager.isNuking; i++) Host.Frame();
		Host.Frame();
		Assert.True(GameManager.isNuking);
		// Every monkey is below 0 health once the nuke starts; 350 frames later the nuke has ended
		// and cleared itself away, and both monkeys count as defeated.
		Assert.All(All<MonkeyAction>(), m => Assert.True(m.health < 0));
		Frames(350);
		Assert.False(GameManager.isNuking);
		Assert.Empty(All<NukeExplosionAction>());
		Assert.Equal(2, GameManager.monkeysDefeated);
	}

	[Fact]
	public void ACatcherPlantCatchesTheCoconut()
	{
		// The plant is just a box with the CatcherPlant tag.
		Level(0, 1, () => { Monkey(new Vector3(8, 0.5f, 8)); Box("Plant", new Vector3(0, 1, -3), Vector3.one).tag = "CatcherPlant"; });
		StartMatch();
		Throw(0, new Vector3(0, 1, -3));
		Frames(10);
		// A coconut thrown at it goes to state 10 and does not count as a monkey hit.
		Assert.Equal(10f, All<MonkCoconutControl>().Single().state);
		Assert.Equal(0, GameManager.coconutMonkeyHitCount);
	}

	static void Until(System.Func<bool> done, int max = 1500)
	{
		// Gives up after max frames, 1500 by default, and then fails if the condition still does
		// not hold.
		for (int i = 0; i < max && !done(); i++) Host.Frame();
		Assert.True(done());
	}

	[Fact]
	public void AMonkeyGrowsInRunsToABananaAndCarriesItOff()
	{
		Level(0, 1, () => Monkey(new Vector3(-1, 0.5f, 3)));
		MonkeyAction m = All<MonkeyAction>()[0];
		BananaGoal banana = All<BananaGoal>()[0];
		Frames(5);
		// Before the match the monkey sits at a scale of 0.2; 30 frames after the start it has
		// grown to 1.5.
		Assert.Equal(0.2f, m.transform.localScale.x);
		StartMatch();
		Frames(30);
		Assert.Equal(1.5f, m.transform.localScale.x);
		// A banana being carried off is retagged StolenBanana; once the monkey escapes with it the
		// banana is gone.
		Until(() => banana.tag == "StolenBanana");
		Until(() => GameManager.matchEnded);
		Assert.False(banana);
		Assert.Equal(0, GameManager.bananaCount);
		Assert.Equal(0, GameManager.monkeyCount);
		Assert.Equal(0, GameManager.monkeysDefeated);
		Assert.Equal(1, GameManager.monkeysTotal);
		// The only banana is lost, so the match ends lost, with the monkey counted in monkeysTotal
		// but not as defeated.
		Assert.True(GameManager.matchLost && GameManager.bananaGotTouched);
		NoErrors();
	}

	[Fact]
	public void ADroppedBananaIsKeptForTheSmallerBonus()
	{
		Level(0, 2, () => Monkey(new Vector3(0, 0.5f, 2)));
		StartMatch();
		Until(() => GameObject.FindGameObjectsWithTag("StolenBanana").Length == 1);
		MonkeyAction m = All<MonkeyAction>()[0];
		// Five damage to the carrying monkey kills it at once: two frames later it is in state 10
		// and no banana is still marked stolen.
		m.ApplyDamage(new Vector4(5, 0, 0, 0));
		Frames(2);
		Assert.Equal(10f, m.state);
		Assert.Empty(GameObject.FindGameObjectsWithTag("StolenBanana"));
		Until(() => GameManager.matchEnded);
		Frames(2);
		// The dropped banana is kept, so both bananas remain when the match ends.
		Assert.Equal(2, GameManager.bananaCount);
		Assert.Equal(10 + 250 + 500, GameManager.matchScore);
	}

	[Fact]
	public void TheSpiderMonkeyCarriesTheBunchOff()
	{
		Level(0, 0, () =>
		{
			var bunch = new GameObject("Bunch") { tag = "BananaBunch" };
			bunch.AddComponent<BananaParent>();
			bunch.transform.position = new Vector3(0, 0.5f, 0);
			// The bunch holds two bananas; the spider is kinematic so it stays on its perch.
			for (int i = 0; i < 2; i++) Banana(new Vector3(i * 0.3f, 0.5f, 0)).transform.parent = bunch.transform;
			Monkey(new Vector3(4, 0.5f, 4), 5).rigidbody.isKinematic = true;
			var taken = new GameObject("Taken");
			taken.AddComponent<BananaParent>();
			Banana(new Vector3(-3, 0.5f, 0)).transform.parent = taken.transform;
			// A second banana group already sits under a thief.
			taken.transform.parent = new GameObject("Thief").transform;
		});
		Host.Frame();
		// A stolen group let go with its banana still inside loses that banana.
		GameObject.Find("Taken").SendMessage("SetStolenAllChildren");
		Host.Frame();
		// After the Taken group's banana is lost, the two in the bunch are the only bananas
		// counted.
		Assert.Equal(2, GameManager.bananaCount);
		MonkeyAction spider = All<MonkeyAction>()[0];
		// Before the match the spider waits at height 14.
		Assert.Equal(14f, spider.transform.position.y, 3);
		StartMatch();
		// State 8 is when the bunch becomes a child of the spider; the spider then escapes with it
		// and the match is lost.
		Until(() => spider.state == 8);
		Assert.Equal(spider.transform, GameObject.Find("Bunch").transform.parent);
		Until(() => GameManager.matchEnded);
		Assert.True(GameManager.matchLost);
		Assert.Equal(0, GameManager.bananaCount);
		Assert.Equal(0, GameManager.monkeyCount);
		NoErrors();
	}

	[Fact]
	public void MonkeysPooAndKickedMonkeysFlyOffWithATrail()
	{
		// Rates of 0 make both monkeys poo at once; the type 4 monkey leaves the explosive kind.
		Level(2, 0, () => { Monkey(new Vector3(-3, 0.5f, 4)); Monkey(new Vector3(3, 0.5f, 4), 4); }, a => a.pooRateMax = a.pooRateMin = 0);
		Frames(2);
		Assert.NotNull(GameObject.Find("PooPrefab(Clone)"));
		Assert.NotNull(GameObject.Find("PooExplosivePrefab(Clone)"));
		StartMatch();
		MonkeyAction m = All<MonkeyAction>()[0];
		// A kicked monkey gets a DdAttach aimed at it within a frame; the kick counts as a defeat,
		// and the DdAttach is gone 60 frames after the monkey leaves.
		m.ApplyKick(1);
		Host.Frame();
		Assert.Equal(m.gameObject, All<DdAttach>().Single().target);
		Until(() => GameManager.monkeyCount == 1);
		Assert.Equal(1, GameManager.monkeysDefeated);
		Frames(60);
		Assert.Empty(All<DdAttach>());
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(5000, false)]
	public void AWonLevelTalliesTheStatsAndReturnsToTheOverworld(int highScore, bool beaten)
	{
		Level(0, 2, () => Monkey(new Vector3(8, 0.5f, 8)));
		PlayerPrefs.SetInt("HighScore0101", highScore);
		// Four stored rounds of type 3 that leaving the level should clear.
		MonkPlayerControl.currentAmmo[3] = 4;
		Frames(6);
		GameManager.coconutsThrown = 4;
		GameManager.coconutMonkeyHitCount = 3;
		All<MonkeyAction>()[0].DestroyMe(true);
		Until(() => All<UIEndStatsAction>().Length == 1);
		UIEndStatsAction stats = All<UIEndStatsAction>()[0];
		Host.Frame();
		// 10 for the kill plus 1000 and 1500 gives 2510.
		Assert.Equal(10 + 1000 + 1500, GameManager.matchScore);
		Assert.Equal(new[] { "win", "allmonkey", "allbanana", "perfectbanana", "highaccuracy", "nocrate" }, GameManager.lastPlayAchievements);
		// Time is frozen while the end stats show.
		Assert.Equal(0f, Time.timeScale);
		Frames(160);
		Tap(Vector3.zero);
		// Accuracy is 3 hits from 4 throws, 75%; the lines show up only after the tap that follows
		// the 160 frames.
		Assert.Equal("-   2/2\n-   1/1\n-   75%\n-   2510", stats.GetComponent<Text>().text);
		Assert.Equal(beaten ? 2510 : 5000, PlayerPrefs.GetInt("HighScore0101"));
		// The sixth child of the stats' parent shows only when the 2510 beats the stored high
		// score: yes against 0, no against 5000.
		Assert.Equal(beaten, stats.transform.parent.GetChild(5).gameObject.activeSelf);
		Tap(Vector3.zero);
		Until(() => Application.loadedLevelName == "Overworld01");
		Assert.Equal(1f, Time.timeScale);
		// The second tap returns to Overworld01, restores normal time and empties the type 3 slot.
		Assert.Equal(0, MonkPlayerControl.currentAmmo[3]);
		NoErrors();
	}

	[Fact]
	public void ALostLevelFreezesThenReturnsToTheOverworld()
	{
		Level(0, 1, () => Monkey(new Vector3(8, 0.5f, 8)));
		Frames(6);
		// Losing the only banana loses the match; within 100 frames time is frozen, and then the
		// level loads Overworld01 and time runs again.
		All<BananaGoal>()[0].BananaLost(1);
		Frames(100);
		Assert.Equal(0f, Time.timeScale);
		Until(() => Application.loadedLevelName == "Overworld01");
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}

	[Fact]
	public void TheWhitePanelFadesInAndOutAfterItsDelay()
	{
		Level(0, 1, () => Monkey(new Vector3(8, 0.5f, 8)));
		Image white = GameObject.Find("ScreenWhitePanel").GetComponent<Image>();
		var other = new GameObject("Other");
		other.transform.parent = white.transform.parent;
		Frames(100);
		// Puts the panel at child index 1, after the sibling added above.
		ScreenWhiteAction.MoveForward();
		Assert.Equal(white.transform, white.transform.parent.GetChild(1));
		// After the fade-in is called the panel is still clear at 45 frames and fully opaque by
		// 80.
		ScreenWhiteAction.WhiteFadeIn(2, -1);
		Frames(45);
		Assert.Equal(0f, white.color.a, 3);
		Frames(35);
		Assert.Equal(1f, white.color.a);
		// Ten frames into the fade-out, alpha has fallen to 0.2.
		ScreenWhiteAction.WhiteFadeOut(4, 0);
		Frames(10);
		Assert.Equal(0.2f, white.color.a, 3);
	}

	// The stand-in centres a monkey's box on its pivot, which in the game is at its feet: a thin trigger
	// floor at a standing monkey's pivot is the ground its short rays look for (the box stands on Ground).
	static void Floor(Vector3 at) { Box("Floor", at - new Vector3(0, 0.01f, 0), new Vector3(6, 0.02f, 6)).collider.isTrigger = true; }

	[Fact]
	public void ARollingRockonutSquishesAMonkeyOnTheGround()
	{
		// The floor is laid at the monkey's height so its short rays find ground.
		Level(0, 1, () => { Monkey(new Vector3(0, 0.5f, 2)); Floor(new Vector3(0, 0.75f, 2)); });
		MonkeyAction m = All<MonkeyAction>()[0];
		StartMatch();
		Until(() => m.state == 2);
		Throw(2, new Vector3(0, 0, -1));
		// A rockonut rolling from behind into a running monkey (state 2) squishes it: death type
		// 1, pinned at y 0.85 and made kinematic.
		Until(() => m.state == 10);
		Assert.Equal(1, m.deathType);
		Assert.Equal(0.85f, m.transform.position.y, 3);
		Assert.True(m.rigidbody.isKinematic);
		Frames(10);
		// Ten frames later it is flattened to 0.1 on y; it scores 10 as a defeat.
		Assert.Equal(0.1f, m.transform.localScale.y);
		Until(() => !m);
		Assert.Equal(1, GameManager.monkeysDefeated);
		Assert.Equal(10, GameManager.matchScore);
		NoErrors();
	}

	[Fact]
	public void TheSpiderMonkeyIsNotSquishedButFlipsOut()
	{
		// The floor sits at the spider's height under the hole at x 4.
		Level(1, 0, Holes(() => { Monkey(Vector3.zero, 5).rigidbody.isKinematic = true; Floor(new Vector3(4, 1.79f, 2)); }));
		MonkeyAction m = All<MonkeyAction>()[0];
		StartMatch();
		Throw(2, new Vector3(4, 0, -0.5f));
		Until(() => m.deathType == 1);
		// The rockonut only sets death type 1; plain coconuts are then thrown until the spider
		// dies.
		for (int i = 0; i < 20 && m.state != 10; i++) { Throw(0, m.transform.position); Frames(10); }
		// Its death type is 0 in the end, not the squish, and its y scale stays at 2.8.
		Assert.Equal(0, m.deathType);
		Assert.Equal(2.8f, m.transform.localScale.y, 3);
		// Its body moves again, so the flip death launches it.
		float deathHeight = m.transform.position.y;
		Frames(10);
		Assert.True(m.transform.position.y > deathHeight + 0.5f);
		Until(() => !m);
		// The spider scores 200 and releases its hole.
		Assert.Equal(200, GameManager.matchScore);
		Assert.Equal(-1, GameManager.holeBlacklistIndex);
		NoErrors();
	}

	[Fact]
	public void AStoredCoconutItemIsThrownNextAndShownOnTheHud()
	{
		Image icon = null; Text ammo = null;
		Level(2, 0, () =>
		{
			Monkey(new Vector3(8, 0.5f, 8));
			// Slot 0 holds item 5 with three uses and slot 1 holds item 20.
			PlayerPrefs.SetInt("ItemID0", 5); PlayerPrefs.SetInt("ItemAmount0", 3); PlayerPrefs.SetInt("ItemID1", 20);
			PauseItemAction.noTouchie = true;
			EconomyTests.ItemList();
			var hud = new GameObject("UICoco");
			icon = new GameObject("Icon").AddComponent<Image>(); icon.transform.parent = hud.transform;
			ammo = new GameObject("Ammo").AddComponent<Text>(); ammo.transform.parent = hud.transform;
			hud.AddComponent<UICocoAction>();
		});
		StartMatch();
		// Using slot 0 empties it and loads coconut type 5 with its three rounds, which the HUD
		// shows.
		UIItemListAction.GOList[0].GetComponent<PauseItemAction>().PressMe();
		Host.Frame();
		Assert.Equal(-1, PlayerPrefs.GetInt("ItemID0"));
		Assert.Equal("CoconutIcon5", icon.sprite.name);
		Assert.Equal("3", ammo.text);
		// A throw uses one of the three, and the HUD follows.
		Tap(Camera.main.WorldToScreenPoint(Vector3.zero));
		Host.Frame();
		Assert.Equal(2, MonkPlayerControl.currentAmmo[5]);
		Assert.Equal("2", ammo.text);
		GameManager.TouchPrize(22, Vector3.zero);
		PauseItemAction slot = UIItemListAction.GOList[1].GetComponent<PauseItemAction>();
		// While the prize announcement is up, pressing slot 1 leaves the item in place.
		slot.PressMe();
		Assert.Equal(20, PlayerPrefs.GetInt("ItemID1"));
		Frames(55);
		Tap(Vector3.zero);
		Until(() => !Object.FindObjectOfType(typeof(UIPrizeAnnounceAction)));
		// Once the announcement is gone, the press uses item 20, which halves the time scale and
		// empties the slot.
		slot.PressMe();
		Host.Frame();
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(-1, PlayerPrefs.GetInt("ItemID1"));
	}

	[Fact]
	public void ABrokenCrateWarpsTimeToTheLevelsSlowScaleThenEasesBack()
	{
		Level(2, 0, () =>
		{
			Monkey(new Vector3(8, 0.5f, 8));
			Box("Crate", new Vector3(0, 0.5f, 0), Vector3.one).AddComponent<BoxAction>().tag = "Crate";
		}, a => a.levelSlowTimeScale = 0.25f);
		StartMatch();
		// A coconut tap on the crate breaks it and marks it used.
		Tap(Camera.main.WorldToScreenPoint(new Vector3(0, 0.5f, 0)));
		Until(() => !GameObject.Find("Crate"));
		Assert.True(GameManager.crateUsed);
		Frames(100);
		// The warp takes time to the level's own slow scale, 0.25 here, rather than a fixed one.
		Assert.True(GameManager.isTimeWarping);
		Assert.Equal(0.25f, Time.timeScale);
		Frames(152);
		// Some 252 frames after that it is easing back, and ten more frames restore normal time
		// and end the warp.
		Assert.InRange(Time.timeScale, 0.3f, 0.95f);
		Frames(10);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.isTimeWarping);
	}

	[Fact]
	public void AMonkeyThatRunsOverPooSlowsForASecondAndAHalf()
	{
		Level(0, 1, () =>
		{
			Monkey(new Vector3(-1, 0.5f, 7));
			Floor(new Vector3(-1, 0.75f, 5));
			// The poo lies on the monkey's path from z 7 toward the banana.
			Object.Instantiate(Resources.Load("PooPrefab"), new Vector3(-1, 0.5f, 3.5f), Quaternion.identity);
		});
		MonkeyAction m = All<MonkeyAction>()[0];
		StartMatch();
		Until(() => m.state == 2);
		// Distance the monkey moves in one frame.
		System.Func<float> step = () => { Vector3 p = m.transform.position; Host.Frame(); return (m.transform.position - p).magnitude; };
		float free = step();
		Until(() => m.animation["RunA"].speed > 1);
		// Once it has stepped in the poo, its run clip speeds up above 1 while its movement per
		// frame halves.
		Assert.Equal(free / 2, step(), 3);
		Frames(70);
		// 70 frames later the clip is at 1.5, and after 10 more frames its pace is back to what it
		// was before the poo.
		Assert.Equal(1.5f, m.animation["RunA"].speed);
		Frames(10);
		Assert.Equal(free, step(), 3);
	}

	[Fact]
	public void ALevelAfterANukeEndedMatchTakesANukonut()
	{
		Level(2, 0, () => Monkey(new Vector3(-6, 0.5f, 8)));
		StartMatch();
		// The nukonut ends this match by defeating the only monkey.
		Throw(6, Vector3.zero);
		Until(() => GameManager.matchEnded);
		// Reloading the scene while the previous match ended on a nuke.
		Application.LoadLevel("Level0101");
		StartMatch();
		Throw(6, Vector3.zero);
		Assert.Single(All<MonkCoconutControl>());
		// The new level takes a nukonut throw and uses one round, unlike a throw made while a nuke
		// is still going.
		Assert.Equal(4, MonkPlayerControl.currentAmmo[6]);
	}
}
