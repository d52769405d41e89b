/*
 * xUnit tests that drive the overworld scene through the `Host` stub and check its results in
 * `PlayerPrefs`, the scene objects and the UI. `Setup` resets `Host`, sets the `GameManager`
 * statics and registers `Map` as the builder for each overworld scene. `Load` loads a scene and
 * runs one frame so its components start. After that, `Run`, `Tap` and the raw `Host` mouse calls
 * step the game, and the helpers read back notices, the dialogue and object counts. Every test
 * must call `Setup` before `Load`, because `Map` and `Go` rely on the state it resets.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OverworldTests
{
	/// <summary>
	/// Collects every parentless object that `Go` creates, so `Map` can activate them all together.
	/// `Map` replaces the list, so a `Go` call outside `Map` still appends to the list of the last
	/// map built.
	/// </summary>
	static List<GameObject> roots;

	/// <summary>
	/// Creates an object at world x, adds the given component types in order, and parents it. A
	/// parentless object is created inactive and must be activated later, either by `Map` or by the
	/// caller. Children inherit their parent's inactive state, so they need no separate step.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, float x = 0, params System.Type[] types)
	{
		var g = new GameObject(name);
		// Parenting happens before the position is set, so `x` always ends up as a world position.
		if (parent != null) g.transform.parent = parent;
		else { g.SetActive(false); roots.Add(g); }
		g.transform.position = new Vector3(x, 0, 0);
		foreach (var t in types) g.AddComponent(t);
		return g;
	}

	static GameObject Exit(float x, bool isExit, GameObject dependee)
	{
		// Builds an exit or entry: tagged "LevelExit", with `isExit` telling the two apart, and
		// with `dependee` as the node it follows.
		var g = Go("OWLevelExit", null, x, typeof(Collider));
		g.tag = "LevelExit";
		var e = g.AddComponent<EnterExitNodeAction>();
		e.isExit = isExit;
		e.dependee = dependee;
		return g;
	}

	// A world's map, as the scene holds it: nodes w01..w04 10 apart along x (w03 wants "win" and
	// "allmonkey"), the exit at 40, from world 2 on an entry at -10; the vehicle, the camera, the UI.
	static void Map(int world)
	{
		// Builds a fresh root list first, because every parentless `Go` call below appends to it.
		roots = new List<GameObject>();
		Go("OverWorldManager", null, 0, typeof(OverWorldManager));
		var ground = Go("Ground", null, 0, typeof(Collider));
		// A wide ground on layer 20 with its top at y 0, so taps anywhere near the map hit
		// something.
		ground.layer = 20;
		ground.transform.localScale = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);
		// From world 2 on, the chain starts at the entry; in world 1 the first node has no
		// dependee.
		GameObject dependee = world > 1 ? Exit(-10, false, null) : null;
		for (int k = 1; k <= 4; k++)
		{
			// Names follow world*100+k as four digits: world 1, k 2 gives 102 and the name
			// "OWLevelNode0102".
			var node = Go("OWLevelNode" + (world * 100 + k).ToString("0000"), null, 10 * (k - 1), typeof(Collider), typeof(Renderer));
			var lna = node.AddComponent<LevelNodeAction>();
			lna.dependee = dependee;
			if (k == 3) lna.unlockConditions = new[] { "win", "allmonkey" };
			// Each node becomes the dependee of the next, so the chain runs entry, nodes 1 to 4,
			// then the exit.
			dependee = node;
		}
		Exit(40, true, dependee);
		var player = Go("OWPlayer", null, 0, typeof(OWPlayerAction));
		var chopper = Go("Chopper", player.transform, 0, typeof(Animation));
		for (int i = 0; i < 3; i++) Go("Part", chopper.transform);
		var cam = Go("Main Camera", Go("CamParent", null, 0, typeof(OWCamParentAction)).transform, 0, typeof(Camera), typeof(CamLetterboxManager));
		cam.tag = "MainCamera";
		// The camera sits 30 up and 27 back under `CamParent`, pitched 48 degrees down at the map.
		cam.transform.localPosition = new Vector3(0, 30, -27);
		cam.transform.localEulerAngles = new Vector3(48, 0, 0);
		var panel = Go("Panel", Go("LevelEnterCanvas", null, 0, typeof(Canvas)).transform);
		Go("ButtonParent", panel.transform, 0, typeof(Animation), typeof(UILevelEnterAction));
		Go("LevelWorldText", panel.transform, 0, typeof(Text), typeof(UICurLevelText));
		Go("LevelHighScoreText", panel.transform, 0, typeof(Text), typeof(UIHighScoreText));
		Go("ImageYellowSine", panel.transform, 0, typeof(Animation), typeof(OWYellowSineAction));
		Go("LevelScreenCap", panel.transform, 0, typeof(Image), typeof(LevelScreenCapGetter));
		// The white panel starts fully transparent; the entering test checks that its alpha rises.
		Go("ScreenWhitePanel", panel.transform, 0, typeof(Image)).GetComponent<Image>().color = new Color(1, 1, 1, 0);
		Go("SpinnerButton");
		Go("GetMPPButton", null, 0, typeof(Button), typeof(Image), typeof(GetMPPButtonAction));
		// Activated only after the whole map exists, so no component wakes while another it looks
		// for is still missing.
		foreach (var g in roots) g.SetActive(true);
	}

	/// <summary>
	/// `lastLevel` and `lastPlay` stand for the level just played and its outcomes. Lives start at
	/// 1 and the world at 1; tests that need other values overwrite the prefs afterwards.
	/// </summary>
	static void Setup(string lastLevel = "", params string[] lastPlay)
	{
		Host.Reset();
		GameManager.soundVolume = 3; GameManager.currentMusic = DdFn.PlayAnySoundLoop("CPIntroB", 1, 1);
		Host.AddScene("Overworld01", () => Map(1));
		Host.AddScene("Overworld02", () => Map(2));
		GameManager.levelIDString = lastLevel;
		GameManager.lastPlayAchievements = lastPlay;
		GameManager.isProMode = false;
		UILevelEnterAction.isYestro = false;
		PlayerPrefs.SetInt("CurrentWorld", 1);
		PlayerPrefs.SetInt("CurrentLives", 1);
	}

	static OWPlayerAction Load(string scene = "Overworld01")
	{
		// One frame after loading lets the scene's components start before the player is looked
		// up.
		Application.LoadLevel(scene);
		Host.Frame();
		return Player();
	}

	static OWPlayerAction Player() { return Object.FindObjectsOfType<OWPlayerAction>()[0]; }

	/// <summary>
	/// Counts 0.02 per frame, so `Run(2)` steps about 100 frames.
	/// </summary>
	static void Run(float seconds) { for (float t = 0; t < seconds; t += 0.02f) Host.Frame(); }

	/// <summary>
	/// Press and release each get their own frame, so the game sees them as separate events.
	/// </summary>
	static void Tap(float x, float z = 0)
	{
		Host.MouseDown(Camera.main.WorldToScreenPoint(new Vector3(x, 0, z)));
		Host.Frame();
		Host.MouseUp();
		Host.Frame();
	}

	static string Notice()
	{
		var g = GameObject.Find("GenericNoticeUI(Clone)");
		// Gives null while no notice is on screen, which lets tests assert that a notice closed.
		return g == null ? null : g.GetComponent<GenericNoticeUIAction>().noticeText.text;
	}

	/// <summary>
	/// Matches by exact name across all transforms, clones included.
	/// </summary>
	static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

	static void AssertNear(Vector3 expected, Vector3 actual, float tolerance)
	{
		Assert.True(Vector3.Distance(expected, actual) < tolerance, expected + " != " + actual);
	}

	static UILevelEnterAction Dialogue() { return GameObject.Find("ButtonParent").GetComponent<UILevelEnterAction>(); }

	[Fact]
	public void NodesShowTheMapAndTheNewUnlockFlipsOpen()
	{
		// The last play of 0102 meets both conditions on node 0103, so 0103 should open with its
		// flip animation.
		Setup("0102", "win", "allmonkey");
		foreach (var key in new[] { "LevelUnlocked0102", "LevelBeaten0101", "LevelBeaten0102", "BananasTaken0101", "AllBananasInLevel0101" })
			PlayerPrefs.SetInt(key, 1);
		PlayerPrefs.SetInt("BananasTaken0102", 0);
		// Node 0101 has 1 of 1 bananas and is beaten, so it turns gold; 0102 has 0 of 8, so it
		// does not.
		PlayerPrefs.SetInt("AllBananasInLevel0102", 8);
		Load();
		var node3 = GameObject.Find("OWLevelNode0103");
		Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlocked0101"));
		Assert.Equal("GoldAtlas", GameObject.Find("OWLevelNode0101").renderer.material.name);
		Assert.Equal(0, PlayerPrefs.GetInt("GoldLevel0102"));
		// While the unlock plays, node 0103 lies flipped at 90 degrees and the cinema flag holds.
		Assert.Equal(90f, node3.transform.eulerAngles.x, 2);
		Assert.True(OverWorldManager.cinemaing);
		Assert.Equal(0, Count("LevelUnbeatenStars(Clone)"));
		Run(4);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlocked0103"));
		Assert.Equal(0, PlayerPrefs.GetInt("NewUnlockID"));
		Assert.True(node3.transform.eulerAngles.x < 0.01f || node3.transform.eulerAngles.x > 359.99f);
		Assert.False(OverWorldManager.cinemaing);
		// After the flip, the newly opened, unbeaten 0103 gets the one star.
		Assert.Equal(1, Count("LevelUnbeatenStars(Clone)"));
		// Links of open nodes get the open look; 0104 stays locked, its objective between it and 0103.
		var links = Object.FindObjectsOfType<MatUVOffset>().Select(m => m.transform.parent).ToArray();
		Assert.Equal(new[] { 0.75f, 0.75f, 0.1f }, links.Select(l => l.localScale.y));
		// A single objective sits at 25, midway between 0103 at 20 and 0104 at 30.
		Assert.Equal(25f, GameObject.Find("LevelNodeObjectiveWin(Clone)").transform.position.x, 3);
		Assert.Empty(Object.FindObjectsOfType<OWCageAction>());
	}

	[Theory]
	[InlineData("0102", "win")]
	[InlineData("0101", "win", "allmonkey")]
	public void UnlockWantsEveryConditionInTheDependeesLastPlay(string lastLevel, params string[] lastPlay)
	{
		// One case names the wrong level; the other lacks "allmonkey". Either way 0103 stays shut.
		Setup(lastLevel, lastPlay);
		PlayerPrefs.SetInt("LevelUnlocked0102", 1);
		Load();
		Run(3);
		Assert.Equal(0, PlayerPrefs.GetInt("LevelUnlocked0103"));
		Assert.False(OverWorldManager.cinemaing);
		// The two objectives sit 0.833 either side of 15, the midpoint of 0102 and 0103.
		Assert.Equal(15.833f, GameObject.Find("LevelNodeObjectiveWin(Clone)").transform.position.x, 3);
		Assert.Equal(14.167f, GameObject.Find("LevelNodeObjectiveAllMonkey(Clone)").transform.position.x, 3);
	}

	[Fact]
	public void CagesComeWithoutLivesAndGoWithThem()
	{
		Setup();
		PlayerPrefs.SetInt("LevelUnlocked0102", 1);
		PlayerPrefs.SetInt("CurrentLives", 0);
		Load();
		// With 0 lives, the unlocked but unbeaten 0102 at x 10 gets a cage.
		Run(1);
		var cage = Object.FindObjectsOfType<OWCageAction>().Single();
		Assert.Equal(10f, cage.transform.position.x);
		Assert.Equal(1f, cage.transform.localScale.y);
		// Removing cages does nothing while lives are still 0; only after a life is added do they
		// go.
		OverWorldManager.RemoveCages();
		Run(1);
		Assert.Single(Object.FindObjectsOfType<OWCageAction>());
		GameManager.AddLives(1);
		OverWorldManager.RemoveCages();
		Run(1);
		Assert.Empty(Object.FindObjectsOfType<OWCageAction>());
		OverWorldManager.AddCages();
		Assert.Empty(Object.FindObjectsOfType<OWCageAction>());
		PlayerPrefs.SetInt("CurrentLives", 0);
		// Adding cages works the other way round: none while lives remain, one once they are 0
		// again.
		OverWorldManager.AddCages();
		Assert.Single(Object.FindObjectsOfType<OWCageAction>());
	}

	[Fact]
	public void ALostLevelCrashesTheVehicleSpendsALifeAndCages()
	{
		Setup("0102", "lose");
		// A 4-second crash clip means the crash, and the life spent with it, end inside `Run(2.5)`
		// plus `Run(1)`.
		Host.ClipLength("ChopperCrash", 4);
		PlayerPrefs.SetInt("LevelUnlocked0102", 1);
		PlayerPrefs.SetInt("CurrentLevel", 102);
		var player = Load();
		// The vehicle starts hovering at height 7 over the node of the lost level.
		AssertNear(new Vector3(10, 7, 0), player.transform.position, 0.01f);
		Assert.Equal(2, PlayerPrefs.GetInt("LevelPlays"));
		Assert.True(OverWorldManager.cinemaing);
		Run(2.5f);
		// The tap during the crash opens no dialogue.
		Tap(0);
		Assert.Null(Dialogue().levelIDString);
		Run(1);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLives"));
		Assert.NotNull(GameObject.Find("ExplosionAPrefab(Clone)"));
		Assert.Equal(10f, Object.FindObjectsOfType<OWCageAction>().Single().transform.position.x);
		Assert.False(OverWorldManager.cinemaing);
		Run(0.6f);
		Assert.True(player.myAnimation.IsPlaying("ChopperFly"));
	}

	[Theory]
	[InlineData("HIL")]
	[InlineData("Plus")]
	[InlineData("First")]
	public void NoLifeIsSpentWithInfiniteLivesPlusOrBeforeTheSecondLevelOpens(string why)
	{
		Setup("0101", "lose");
		Host.ClipLength("ChopperCrash", 4);
		// "HIL" sets the infinite-lives flag, "Plus" sets pro mode, and "First" leaves 0102
		// locked. In every case the life stays at 1 and no cage appears.
		PlayerPrefs.SetInt("LevelUnlocked0102", why == "First" ? 0 : 1);
		PlayerPrefs.SetInt("HILActive", why == "HIL" ? 1 : 0);
		GameManager.isProMode = why == "Plus";
		Load();
		Run(4);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLives"));
		Assert.Empty(Object.FindObjectsOfType<OWCageAction>());
		Assert.False(OverWorldManager.cinemaing);
	}

	[Fact]
	public void AWinAddsASpinAndTapsAndDragsSteerTheVehicle()
	{
		Setup("0101", "win");
		PlayerPrefs.SetInt("CurrentLevel", 101);
		var player = Load();
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentSpins"));
		Assert.Equal(1, PlayerPrefs.GetInt("LevelPlays"));
		Run(4);
		// A tap at (-20, 10) puts the tap ring 5.6 above the ground point. The vehicle flies there
		// at height 7, the camera parent follows, and the ring is gone once the vehicle arrives.
		Tap(-20, 10);
		var ring = Object.FindObjectsOfType<TapProjectorAction>().Single();
		AssertNear(new Vector3(-20, 5.6f, 10), ring.transform.position, 0.01f);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
		Run(3);
		AssertNear(new Vector3(-20, 7, 10), player.transform.position, 0.1f);
		AssertNear(player.transform.position, GameObject.Find("CamParent").transform.position, 0.1f);
		Assert.Empty(Object.FindObjectsOfType<TapProjectorAction>());
		// The pointer dragged from x 40 to 60 moves the target 10: the ground point stops at the bound 50.
		Vector3 start = player.transform.position;
		Host.MouseDown(Camera.main.WorldToScreenPoint(new Vector3(40, 0, 10)));
		Host.Frame();
		for (int x = 42; x <= 60; x += 2)
		{
			Host.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(x, 0, 10)));
			Host.Frame();
		}
		Host.MouseUp();
		Host.Frame();
		Assert.Equal(start.x + 10, player.targetPos.x, 2);
		Assert.Equal(10f, player.targetPos.z, 2);
		Run(3);
		Assert.Equal(start.x + 10, player.transform.position.x, 1);
	}

	[Fact]
	public void TappingANodeOpensItsDialogueOrSaysWhyNot()
	{
		Setup();
		PlayerPrefs.SetInt("LevelUnlocked0102", 1);
		PlayerPrefs.SetInt("HighScore0102", 1234);
		PlayerPrefs.SetInt("BananasTaken0102", 4);
		PlayerPrefs.SetInt("AllBananasInLevel0102", 10);
		var player = Load();
		Run(2);
		Tap(20);
		// Node 0103 is locked, so tapping it lists its conditions in a notice.
		Assert.Equal("TO  UNLOCK  THIS  LEVEL,  YOU  MUST  \n•WIN•\n•DEFEAT  ALL  MONKEYS•\n ...IN  THE PREVIOUS  LEVEL!", Notice());
		Assert.Null(Dialogue().levelIDString);
		// Tapping empty ground closes the notice.
		Tap(-20);
		Assert.Null(Notice());
		Tap(10);
		Assert.Equal("0102", Dialogue().levelIDString);
		Assert.True(GameObject.Find("LevelEnterCanvas").GetComponent<Canvas>().enabled);
		// The level text shows world, level and bananas taken out of the total, 4/10 here.
		Assert.Equal("World - 1\n Level - 2\n      -  4/10", GameObject.Find("LevelWorldText").GetComponent<Text>().text);
		Assert.Equal("High Score : \n1234", GameObject.Find("LevelHighScoreText").GetComponent<Text>().text);
		Assert.Equal("LevelScreenCap0102", GameObject.Find("LevelScreenCap").GetComponent<Image>().sprite.name);
		Assert.True(GameObject.Find("ImageYellowSine").animation.IsPlaying("YellowSineClose"));
		Assert.True(Dialogue().animation.IsPlaying("UILevelEnterIntro"));
		Assert.True(OverWorldManager.cinemaing);
		// Opening the dialogue also sets the vehicle's target above the tapped node.
		AssertNear(new Vector3(10, 7, 0), player.targetPos, 0.01f);
		// Out of lives, an unbeaten level is blocked.
		PlayerPrefs.SetInt("CurrentLives", 0);
		// Reloading with 0 lives shows that the unbeaten 0102 is now refused.
		Load();
		Run(2);
		Tap(10);
		Assert.Null(Dialogue().levelIDString);
		Assert.Contains("You're  out  of  lives!  \n Play  an  OLD  LEVEL", Notice());
	}

	[Fact]
	public void ASecondRefusalShowsItsNoticeToo()
	{
		Setup();
		Load();
		Run(2);
		Tap(20);
		Run(2);
		// After two seconds the refused node is tapped again, and the notice must show again.
		Tap(20);
		Assert.StartsWith("TO  UNLOCK", Notice());
	}

	[Fact]
	public void TheRestoreNodeOpensItsDialogueAndGoesForOwners()
	{
		Setup();
		Load();
		// Added after `Load`, so it must be activated by hand, since `Go` leaves parentless
		// objects inactive.
		var node = Go("OWRestoreNode", null, -20, typeof(Collider), typeof(LevelNodePlusAction));
		node.tag = "CPPNode";
		node.SetActive(true);
		Run(2);
		Tap(-20);
		Assert.StartsWith("This  is  where  you  can  restore", Notice());
		GameManager.isProMode = true;
		// Once pro mode is on, the node hides itself within 0.3 seconds.
		Run(0.3f);
		Assert.False(node.activeSelf);
	}

	[Fact]
	public void YesZoomsWhitesOutAndEntersTheLevel()
	{
		Setup();
		PlayerPrefs.SetInt("LevelUnlocked0102", 1);
		Load();
		Run(2);
		Tap(10);
		Run(1);
		// Closing the first dialogue ends its cinema, so the next tap can open another.
		Dialogue().ApplyOutro(1);
		Run(1.1f);
		Assert.False(OverWorldManager.cinemaing);
		Tap(0);
		Assert.Equal("0101", Dialogue().levelIDString);
		Run(1);
		// Confirming starts the zoom and the white-out; about 1.4 seconds later the level scene is
		// loaded.
		Dialogue().ApplyYestro(1);
		Run(0.9f);
		// Zooming from the 60 fitted to the screen down to 1.
		Assert.InRange(Camera.main.fieldOfView, 10, 59);
		Assert.True(GameObject.Find("ScreenWhitePanel").GetComponent<Image>().color.a > 0);
		Run(0.5f);
		Assert.Equal("Level0101", Application.loadedLevelName);
		Assert.Equal(101, PlayerPrefs.GetInt("CurrentLevel"));
	}

	[Theory]
	[InlineData(0, 40, false, "WORLD  LOCKED! \nYou  must  WIN  more  levels  and  collect  40  BANANAS")]
	[InlineData(1, 39, false, "WORLD  STILL  LOCKED! \nYou  must  collect  40  BANANAS")]
	[InlineData(1, 40, true, "UNDER CONSTRUCTION!")]
	public void TheExitOpensOnItsLevelAndTheWorldOnBananas(int beaten, int bananas, bool endOfGame, string notice)
	{
		Setup();
		PlayerPrefs.SetInt("LevelBeaten0104", beaten);
		PlayerPrefs.SetInt("AllBananasTaken", bananas);
		Load();
		// The exit opens exactly when 0104 is beaten. World 2 also needs 40 bananas, so 39 leaves
		// it locked.
		Assert.Equal(beaten, PlayerPrefs.GetInt("ExitNodeUnlocked1"));
		Assert.Equal(bananas == 40 ? beaten : 0, PlayerPrefs.GetInt("WorldUnlocked2"));
		GameObject.Find("OWLevelExit").GetComponent<EnterExitNodeAction>().isEndOfGame = endOfGame;
		Run(2);
		Tap(40);
		Assert.StartsWith(notice, Notice());
		Run(2);
		// In all three cases, including an open exit at the end of the game, the scene does not
		// change.
		Assert.Equal("Overworld01", Application.loadedLevelName);
	}

	[Fact]
	public void AnOpenExitFliesToTheNextWorldAndItsEntryLeadsBack()
	{
		Setup();
		PlayerPrefs.SetInt("LevelBeaten0104", 1);
		PlayerPrefs.SetInt("AllBananasTaken", 40);
		Load();
		Run(2);
		Tap(40);
		Assert.True(OverWorldManager.cinemaing);
		// Frames are stepped until the next scene loads, giving up after 500.
		for (int i = 0; i < 500 && Application.loadedLevelName == "Overworld01"; i++) Host.Frame();
		Assert.Equal("Overworld02", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentWorld"));
		// A negative `CurrentLevel` records arrival through an exit or entry, with the world
		// number; the scene also restores the time scale to 1.
		Assert.Equal(-2, PlayerPrefs.GetInt("CurrentLevel"));
		Assert.Equal(1f, Time.timeScale);
		Host.Frame();
		// In world 2 the vehicle appears above the entry at -10, and the first node there is
		// unlocked.
		AssertNear(new Vector3(-10, 7, 0), Player().transform.position, 0.01f);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelUnlocked0201"));
		Run(2);
		Tap(-10);
		for (int i = 0; i < 500 && Application.loadedLevelName == "Overworld02"; i++) Host.Frame();
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentWorld"));
		Assert.Equal(-1, PlayerPrefs.GetInt("CurrentLevel"));
		Host.Frame();
		// Going back through the entry lands the vehicle above world 1's exit at 40.
		AssertNear(new Vector3(40, 7, 0), Player().transform.position, 0.01f);
	}
}
