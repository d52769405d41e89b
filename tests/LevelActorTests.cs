/*
 * Exercises single level actors one at a time. Each test builds a bare scene from plain objects
 * with Obj and resets shared static state through Level, TapLevel or SlowLevel. It then steps the
 * host with Run or Host.Frame and checks transforms, components and the static counters on
 * GameManager, MonkPlayerControl and MonkCamControl. Those counters are static and outlive a
 * scene, so each helper clears the fields its tests read before any object is made. Tests that
 * loop over cases call the helper again on every pass, so one case cannot leak into the next.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelActorTests
{
	/// <summary>
	/// The tag and position are set before any component is added, so a component that reads them
	/// while it is being added sees the final values; components are added in the order given.
	/// </summary>
	static GameObject Obj(string name, Vector3 pos, string tag = "Untagged", params System.Type[] types)
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = pos;
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	// Runs the frames, and no script may have thrown or logged an error meanwhile.
	static void Run(float seconds, float dt = 0.02f)
	{
		// The loop adds dt until t reaches seconds, so Run(1) at the default 0.02 gives about 50
		// frames; float rounding can add one frame at the boundary.
		for (float t = 0; t < seconds; t += dt) Host.Frame(dt);
		// The whole Host.Log is scanned each time, not only the entries logged during these
		// frames.
		foreach (var l in Host.Log) if (l.StartsWith("Error")) Assert.Fail(l);
	}

	/// <summary>
	/// Starts from an empty host with just a main camera at (0, 12, -14) looking at the origin.
	/// Camera.main, Tap and WorldToScreenPoint all depend on that camera. It also clears the match
	/// flag, score and camera shake, which are static and would otherwise keep another test's
	/// values.
	/// </summary>
	static void Level()
	{
		Host.Reset();
		var cam = Obj("Main Camera", new Vector3(0, 12, -14), "MainCamera", typeof(Camera), typeof(MonkCamControl));
		cam.transform.LookAt(Vector3.zero);
		GameManager.matchStarted = false;
		GameManager.matchScore = 0;
		MonkCamControl.shaking = new Vector2();
	}

	[Fact]
	public void CosmonkeyWaitsDormantThenFliesAroundAndLeaves()
	{
		Level();
		// Level leaves these counters alone, so they are zeroed here; with spareThisMonkey at -1
		// the monkey still counts toward monkeysTotal, as the next test shows.
		GameManager.monkeyCount = 0; GameManager.monkeysTotal = 0; GameManager.spareThisMonkey = -1;
		var cos = Obj("Cosmonkey", Vector3.zero, "Monkey", typeof(Animation), typeof(Rigidbody), typeof(CosmonkeyAction));
		// Kinematic, so physics cannot move it and the exact height of 20 can be asserted while it
		// waits.
		cos.rigidbody.isKinematic = true;
		var trail = Obj("RocketTrail", Vector3.zero);
		trail.transform.parent = cos.transform;
		// With no countdown in the scene, the cosmonkey stays in state -1, parked at height 20.
		Run(1);
		Assert.True(cos.activeSelf);
		Assert.Equal(-1, cos.GetComponent<CosmonkeyAction>().state);
		Assert.Equal(20f, cos.transform.position.y);
		// Creating the countdown is what sets the match going; half a second in, the cosmonkey is
		// still dormant.
		Object.Instantiate(Resources.Load("UICountDown"));
		Run(0.5f);
		Assert.Equal(-1, cos.GetComponent<CosmonkeyAction>().state);
		// Five seconds after the countdown appeared, the match has started and the cosmonkey has
		// flown down to between 0 and 5 and counts as one live monkey.
		Run(4.5f);
		Assert.True(GameManager.matchStarted);
		Assert.Equal(0, cos.GetComponent<CosmonkeyAction>().state);
		Assert.InRange(cos.transform.position.y, 0f, 5f);
		Assert.Equal(1, GameManager.monkeyCount);
		// About 7.5 seconds later it has flown off and destroyed itself: monkeyCount drops back to
		// 0, monkeysTotal keeps its 1 and an escape scores nothing.
		Run(7.5f);
		Assert.True(cos == null);
		Assert.Equal(0, GameManager.monkeyCount);
		Assert.Equal(1, GameManager.monkeysTotal);
		Assert.Equal(0, GameManager.matchScore);
		// The trail is unparented rather than destroyed with its owner, so it outlives the
		// cosmonkey and only disappears within the next five seconds.
		Assert.Null(trail.transform.parent);
		Run(5);
		Assert.True(trail == null);
	}

	[Fact]
	public void HitCosmonkeyFallsAndScoresButTheSparedOneIsNotCounted()
	{
		// Runs once with no spared monkey (-1) and once with spareThisMonkey 6; each pass rebuilds
		// the level.
		foreach (int spare in new[] { -1, 6 })
		{
			Level();
			GameManager.matchStarted = true;
			GameManager.monkeysTotal = 0; GameManager.monkeysDefeated = 0; GameManager.spareThisMonkey = spare;
			var cos = Obj("Cosmonkey", Vector3.zero, "Monkey", typeof(Animation), typeof(Rigidbody), typeof(CosmonkeyAction));
			cos.rigidbody.isKinematic = true;
			Run(1);
			// The x component of the Vector4 carries the damage amount, as the Target helper
			// further down reads it.
			cos.SendMessage("ApplyDamage", new Vector4(1, 0, 0, 0));
			// One frame after the hit the cosmonkey is no longer kinematic, so it falls under
			// physics.
			Host.Frame();
			Assert.False(cos.rigidbody.isKinematic);
			Run(3);
			Assert.True(cos == null);
			Assert.Equal(10000, GameManager.matchScore);
			Assert.Equal(1, GameManager.monkeysDefeated);
			// With spare 6 the fallen cosmonkey still scores 10000 and counts as defeated, but it
			// stays out of monkeysTotal.
			Assert.Equal(spare == 6 ? 0 : 1, GameManager.monkeysTotal);
			// The score popup is found by its clone name, so this assumes no other rising text was
			// spawned in the pass.
			Assert.Equal("+10000", GameObject.Find("RisingTextPrefab(Clone)").transform.Find("Canvas/Text").GetComponent<Text>().text);
		}
	}

	[Fact]
	public void CatcherPlantEatsACoconutLowersItsHeadAndDiesOnlyOnLiftingDamage()
	{
		TapLevel();
		var plant = Obj("CatcherPlant", new Vector3(0, 0.5f, 0), "CatcherPlant", typeof(Animation), typeof(Collider), typeof(CatcherPlantAction));
		// Builds the chain plant > CatcherPlantMaster > BoneMaster > BoneHead; the caught coconut
		// is expected to be parented to the deepest bone.
		var head = Obj("BoneHead", Vector3.zero);
		head.transform.parent = Obj("BoneMaster", Vector3.zero).transform;
		head.transform.parent.parent = Obj("CatcherPlantMaster", Vector3.zero).transform;
		head.transform.parent.parent.parent = plant.transform;
		Host.Frame();
		Tap(plant);
		var coconut = Object.FindObjectsOfType<MonkCoconutControl>()[0].gameObject;
		// Waits up to 50 frames for the thrown coconut to be caught, which shows up as the coconut
		// gaining a parent.
		for (int i = 0; i < 50 && coconut.transform.parent == null; i++) Host.Frame();
		Assert.Same(head.transform, coconut.transform.parent);
		Run(0.1f);
		// Within 0.1 seconds the head has risen to between 0.5 and 1.1; a second later the coconut
		// has been eaten and the head sits lowered at y 0.1.
		Assert.InRange(head.transform.position.y, 0.5f, 1.1f);
		Run(1);
		Assert.True(coconut == null);
		Assert.Equal(0.1f, head.transform.position.y, 3);
		Run(2);
		// A plain five-point ApplyDamage message does not kill the plant and scores nothing.
		plant.SendMessage("ApplyDamage", new Vector4(5, 0, 0, 0));
		Run(2);
		Assert.True(plant != null);
		Assert.Equal(0, GameManager.matchScore);
		// Only a coconut of type 2 thrown with one round of ammo kills it: its collider goes off
		// at once, it lingers between 0.8 and 1.2 seconds, then it is destroyed and 500 points are
		// scored.
		MonkPlayerControl.currentCoconut = 2;
		MonkPlayerControl.currentAmmo[2] = 1;
		Tap(plant);
		for (int i = 0; i < 50 && plant.collider.enabled; i++) Host.Frame();
		Assert.False(plant.collider.enabled);
		Run(0.8f);
		Assert.True(plant != null);
		Run(0.4f);
		Assert.True(plant == null);
		Assert.Equal(500, GameManager.matchScore);
	}

	/// <summary>
	/// Stands in for a running monkey: it records the last value the arrow sends it through the
	/// SpeedBoost message.
	/// </summary>
	class Runner : MonoBehaviour
	{
		public float boost;
		void SpeedBoost(float zoom) { boost = zoom; }
	}

	// Turns end one lerp step short of the target, so within about 18 degrees.
	static void Near(Vector3 want, Vector3 got)
	{
		// Both vectors are unit directions here, so the dot product is the cosine of the angle
		// between them.
		Assert.True(Vector3.Dot(want, got) > 0.95f, $"want ({want.x}, {want.y}, {want.z}) got ({got.x}, {got.y}, {got.z})");
	}

	static GameObject Arrow(string named)
	{
		var arrow = Obj("Arrow", Vector3.zero, "Untagged", typeof(Renderer), typeof(Collider));
		arrow.GetComponent<Collider>().isTrigger = true;
		// With an empty name the arrow aims at the Banana-tagged object, as the first check in the
		// test shows.
		arrow.AddComponent<SpeedBoostAction>().pointToNamed = named;
		// The arrow model is imported Z-up, under a root turned -90 on x.
		arrow.transform.parent = Obj("ArrowModel", Vector3.zero).transform;
		arrow.transform.parent.rotation = Quaternion.Euler(-90, 0, 0);
		return arrow;
	}

	/// <summary>
	/// The monkey spends one frame at z -5 and is then moved onto the arrow at the origin, so the
	/// trigger sees it enter on the second frame.
	/// </summary>
	static Runner RunThrough(Vector3 facing)
	{
		var monkey = Obj("Monkey", new Vector3(0, 0, -5), "Monkey", typeof(Collider), typeof(Rigidbody), typeof(Runner));
		monkey.rigidbody.isKinematic = true;
		monkey.transform.forward = facing;
		Host.Frame();
		monkey.transform.position = Vector3.zero;
		Host.Frame();
		// Destroying it stops it from lingering in the trigger and being boosted again in later
		// frames; the returned Runner still holds the boost it was given.
		Object.Destroy(monkey);
		return monkey.GetComponent<Runner>();
	}

	[Fact]
	public void SpeedBoostArrowPointsAtItsTargetBoostsAndFlips()
	{
		Level();
		GameManager.speedBoostSwitchTimer = 0.5f;
		Obj("Banana", new Vector3(10, 0, 0), "Banana");
		Obj("Goal", new Vector3(0, 0, 10));
		var toBanana = Arrow("");
		var arrow = Arrow("Goal");
		Host.Frame();
		Near(Vector3.right, toBanana.transform.right);
		Near(Vector3.forward, arrow.transform.right);
		// Moves the banana-pointing arrow 50 units away so the runs below only pass through the
		// goal arrow.
		toBanana.transform.parent.position = new Vector3(0, 0, 50);

		arrow.SendMessage("ApplyDamage", new Vector4(1, 0, 0, 0));
		Run(0.3f);
		// Damage flips the arrow to face back within 0.3 seconds; a runner heading forward,
		// against it, then gets a boost of -2, and two seconds later the arrow points forward
		// again.
		Near(Vector3.back, arrow.transform.right);
		Assert.Equal(-2f, RunThrough(Vector3.forward).boost);
		Run(2);
		Near(Vector3.forward, arrow.transform.right);

		// A runner heading right gets +2 and the arrow then swings round to that runner's heading.
		Assert.Equal(2f, RunThrough(Vector3.right).boost);
		Run(0.3f);
		Near(Vector3.right, arrow.transform.right);
		// Damage after the redirect turns from the new heading, over frames, to its flip.
		arrow.SendMessage("ApplyDamage", new Vector4(1, 0, 0, 0));
		Host.Frame();
		Near(Vector3.right, arrow.transform.right);
		Run(0.3f);
		Near(Vector3.left, arrow.transform.right);
	}

	static void Tap(GameObject target)
	{
		// The press is aimed at the target's screen position, so the target must be in view of
		// Camera.main.
		Host.MouseDown(Camera.main.WorldToScreenPoint(target.transform.position));
		Host.Frame();
		// A frame with the button held and a frame after release are both needed for the tap to be
		// read.
		Host.MouseUp();
		Host.Frame();
	}

	static void TapLevel()
	{
		Level();
		// InputPlus and the player are what turn a tap into a coconut throw; TapLevel also zeroes
		// the throw counter the tap tests read.
		Obj("InputPlus", Vector3.zero, "Untagged", typeof(InputPlus));
		Obj("Player", new Vector3(0, 2, -8), "Untagged", typeof(MonkPlayerControl));
		GameManager.disableCoconuts = false;
		GameManager.coconutsThrown = 0;
		GameManager.coconutSpeedMultiply = 1;
		MonkPlayerControl.currentCoconut = 0;
		MonkPlayerControl.fireRecover = 0;
	}

	[Fact]
	public void TappedCloudJigglesAndTakesTheTapInsteadOfACoconut()
	{
		TapLevel();
		var cloud = Obj("Cloud", new Vector3(3, 4, 0), "Cloud", typeof(Collider), typeof(CloudAction));
		cloud.transform.localScale = new Vector3(2, 1, 1);
		Run(0.1f);
		Assert.Equal(2f, cloud.transform.localScale.x);
		// The tap itself changes the cloud's x scale in the same frames; no coconut is thrown, and
		// 0.6 seconds later the scale is back at 2.
		Tap(cloud);
		Assert.NotEqual(2f, cloud.transform.localScale.x);
		Assert.Equal(0, GameManager.coconutsThrown);
		Run(0.6f);
		Assert.Equal(2f, cloud.transform.localScale.x);
	}

	[Fact]
	public void TappedSunDimsForEightSecondsOnlyWhenBright()
	{
		// Two passes: brightness 3, which the tap can dim, and brightness 2, which it cannot.
		foreach (float bright in new[] { 3f, 2f })
		{
			TapLevel();
			GameManager.maxSunBrightness = bright;
			var sun = Obj("Sun", new Vector3(-3, 5, 2), "Sun", typeof(Collider), typeof(SunAction));
			var flare = Obj("SunOverFlareQuad", sun.transform.position, "Untagged", typeof(Renderer), typeof(SunOverFlare));
			flare.transform.parent = sun.transform;
			Run(1);
			// At rest the flare's scale is 1 + 0.6 × brightness: 2.8 for brightness 3, 2.2 for
			// brightness 2.
			Assert.Equal(1 + 0.6f * bright, flare.transform.localScale.x, 3);
			Tap(sun);
			Run(1);
			// After a tap the bright sun's flare drops to 1.36 and stays there through 7.5
			// seconds; the dimmer sun keeps 2.2; both are back at rest within 11.5 seconds.
			Assert.Equal(bright > 2 ? 1.36f : 2.2f, flare.transform.localScale.x, 3);
			Run(6.5f);
			Assert.Equal(bright > 2 ? 1.36f : 2.2f, flare.transform.localScale.x, 3);
			Run(4);
			Assert.Equal(1 + 0.6f * bright, flare.transform.localScale.x, 3);
			// A collider halfway between the sun and the camera blocks the view, and the flare
			// then shrinks to a scale of 1.
			var cover = Obj("Tree", Vector3.Lerp(sun.transform.position, Camera.main.transform.position, 0.5f), "Untagged", typeof(Collider));
			Run(1);
			Assert.Equal(1f, flare.transform.localScale.x, 3);
			Assert.Equal(0, GameManager.coconutsThrown);
		}
	}

	[Fact]
	public void WebParksOffScreenOutsideHoleyMonkeysAndResetButtonLoadsTheFirstScene()
	{
		foreach (int mode in new[] { 1, 0 })
		{
			Level();
			GameManager.gameMode = mode;
			GameManager.offScreenHeight = 20;
			var web = Obj("Web", new Vector3(1, 3, 0), "Untagged", typeof(WebAction));
			Run(0.1f);
			// In game mode 1 the web keeps its height of 3; in mode 0 it moves up to
			// offScreenHeight, 20 here.
			Assert.Equal(mode == 1 ? 3f : 20f, web.transform.position.y);
		}
		Host.Reset();
		// Each scene is registered with a builder that runs when the scene loads, so loading
		// Level0101 creates the reset button.
		Host.AddScene("Title", () => Obj("TitleThing", Vector3.zero));
		Host.AddScene("Level0101", () => Obj("ResetButton", Vector3.zero, "Untagged", typeof(_ResetButton)));
		Application.LoadLevel("Level0101");
		Host.Frame();
		GameObject.Find("ResetButton").SendMessage("ApplyDamage", new Vector4(1, 0, 0, 0));
		Host.Frame();
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("TitleThing"));
	}

	[Fact]
	public void ExplosionShakeJittersTheCameraThenSettles()
	{
		Level();
		var cam = Camera.main.transform;
		Host.Frame();
		Vector3 still = cam.localEulerAngles;
		// Shaking is added to rather than replaced, which is how explosions feed it.
		MonkCamControl.shaking = MonkCamControl.shaking + new Vector2(0.5f, 2f);
		Run(0.2f);
		Assert.NotEqual(still, cam.localEulerAngles);
		Run(0.4f);
		// Within 0.6 seconds the shake has worn off completely and the angles match the still pose
		// exactly.
		Assert.Equal(still, cam.localEulerAngles);
	}

	[Fact]
	public void ScoreCountsTowardTheMatchScoreBothWays()
	{
		Level();
		var score = Obj("Score", Vector3.zero, "Untagged", typeof(Animation), typeof(Text), typeof(UIScore));
		score.GetComponent<UIScore>().textGO = score.GetComponent<Text>();
		GameManager.matchScore = 300;
		Run(0.1f);
		// The displayed score counts up toward matchScore rather than jumping, reaching 60 to 140
		// of 300 after 0.1 seconds while the JiggleScore clip plays.
		Assert.InRange(score.GetComponent<UIScore>().scoreDisplay, 60, 140);
		Assert.True(score.animation.IsPlaying("JiggleScore"));
		Run(0.3f);
		// By 0.4 seconds it has caught up; the label uses two spaces after the colon. A lower
		// score is reached just as fast.
		Assert.Equal("Score:  300", score.GetComponent<Text>().text);
		GameManager.matchScore = 250;
		Run(0.1f);
		Assert.Equal("Score:  250", score.GetComponent<Text>().text);
	}

	[Fact]
	public void TimerHudRoundsUpTurnsRedAndTurnsTheNub()
	{
		Level();
		GameManager.isTimed = false;
		var untimed = Obj("Timer", Vector3.zero, "Untagged", typeof(UITimerAction));
		Host.Frame();
		// When the match is untimed, the timer deactivates itself on its first frame.
		Assert.False(untimed.activeSelf);
		GameManager.isTimed = true;
		var timer = Obj("Timer", Vector3.zero, "Untagged", typeof(UITimerAction), typeof(Text), typeof(TextTimerAction));
		var nub = Obj("Nub", Vector3.zero, "Untagged", typeof(Image), typeof(TimerNubAction));
		GameManager.matchTimer = 20.25f;
		Host.Frame();
		Assert.True(timer.activeSelf);
		// 20.25 seconds shows as 21, so the display rounds up; above ten seconds the text keeps
		// full green.
		Assert.Equal("21", timer.GetComponent<Text>().text);
		Assert.Equal(1f, timer.GetComponent<Text>().color.g);
		Vector2 at = nub.GetComponent<Image>().rectTransform.anchoredPosition;
		Assert.Equal(55 - 32, at.x, 3);
		Assert.Equal(0, at.y, 3);
		GameManager.matchTimer = 9.2f;
		Host.Frame();
		// At 9.2 seconds it shows 10 and turns red.
		Assert.Equal("10", timer.GetComponent<Text>().text);
		Assert.Equal(new Color(1, 0.15f, 0.15f, 1), timer.GetComponent<Text>().color);
	}

	[Fact]
	public void CoconutHudShowsTheCurrentTypeAndFlipsInWithTheMatch()
	{
		Level();
		var hud = Obj("Coco", Vector3.zero, "Untagged", typeof(UICocoAction));
		Obj("Icon", Vector3.zero, "Untagged", typeof(Image)).transform.parent = hud.transform;
		Obj("Amount", Vector3.zero, "Untagged", typeof(Text)).transform.parent = hud.transform;
		MonkPlayerControl.currentCoconut = 0;
		// With ammo at -1 the HUD shows 0, and before the match starts it sits turned 180 degrees
		// on z.
		MonkPlayerControl.currentAmmo[0] = -1;
		Run(0.1f);
		Assert.Equal(180f, hud.transform.localEulerAngles.z, 3);
		Assert.Equal("0", hud.transform.GetChild(1).GetComponent<Text>().text);
		// Once the match starts it flips to 0 degrees within 0.3 seconds and shows the icon and
		// ammo of the current coconut type.
		GameManager.matchStarted = true;
		MonkPlayerControl.currentCoconut = 2;
		MonkPlayerControl.currentAmmo[2] = 5;
		Run(0.3f);
		Assert.Equal(0f, hud.transform.localEulerAngles.z, 3);
		Assert.Equal("CoconutIcon2", hud.transform.GetChild(0).GetComponent<Image>().sprite.name);
		Assert.Equal("5", hud.transform.GetChild(1).GetComponent<Text>().text);
	}

	[Fact]
	public void RisingTextTakesTextAndGoldness()
	{
		Level();
		var text = ((GameObject)Object.Instantiate(Resources.Load("RisingTextPrefab"))).transform.Find("Canvas/Text").gameObject;
		text.SendMessage("ChangeText", "+500");
		text.SendMessage("ChangeGoldness", new Vector4(4, 0, 0, 0));
		Assert.Equal("+500", text.GetComponent<Text>().text);
		// Goldness 4 sets the gradient's second colour; goldness 2 gives a different colour and a
		// scale of 3.
		Assert.Equal(new Color(1, 0.85f, 0, 1), text.GetComponent<QGradient>().vertex2);
		text.SendMessage("ChangeGoldness", new Vector4(2, 0, 0, 0));
		Assert.Equal(3f, text.transform.localScale.x, 4);
		Assert.Equal(new Color(0.8f, 0.85f, 0.5f, 1), text.GetComponent<QGradient>().vertex2);
	}

	[Fact]
	public void NoKillMonkFitsItsCutoutAndPauseDarkFollowsThePauseClip()
	{
		Level();
		var prefab = (GameObject)Object.Instantiate(Resources.Load("NoKillMonk0"));
		var cutout = prefab.transform.Find("CutoutCam").gameObject;
		var nokill = prefab.transform.Find("Monkey").gameObject;
		var bg = Obj("PauseBG", Vector3.zero, "Untagged", typeof(Animation));
		var dark = Obj("PauseDark", Vector3.zero, "Untagged", typeof(Animation));
		dark.AddComponent<UIPauseDarkAction>().childGO = bg;
		// Starting the pause background clip gives the pause dark something to follow.
		bg.animation.Play("UIPauseBGIn");
		Run(0.5f);
		// Half a second after loading, the spared monkey in the prefab is idling and the cutout
		// camera has resized itself.
		Assert.True(nokill.animation.IsPlaying("Idle"));
		Assert.Equal(2.0548f, cutout.GetComponent<Camera>().orthographicSize, 3);
		// Copied in Update, a frame behind the clip it follows.
		Assert.Equal(bg.animation["UIPauseBGIn"].normalizedTime, dark.animation["UIPauseDark"].normalizedTime, 1);
		Assert.InRange(dark.animation["UIPauseDark"].normalizedTime, 0.4f, 0.6f);
	}

	static GameObject PowerUp(bool warp)
	{
		var go = Obj("UIPowerup", Vector3.zero, "Untagged", typeof(Animation));
		go.AddComponent<UIPowerupAction>().isTimewarp = warp;
		return go;
	}

	static void SlowLevel()
	{
		Level();
		GameManager.disablePause = false;
		GameManager.isTimeWarping = false;
		GameManager.levelBaseTimeScale = 1;
		GameManager.levelSlowTimeScale = 0.5f;
	}

	[Fact]
	public void PowerUpSlowsTimeAndTheNewestOneTakesOver()
	{
		SlowLevel();
		Obj("TimeStepManager", Vector3.zero, "Untagged", typeof(TimeStepManager));
		var first = PowerUp(false);
		Run(0.3f);
		// A non-timewarp power-up drops timeScale to 0.1 within 0.3 seconds and disables pause;
		// the fixed step is then 0.005.
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(GameManager.disablePause);
		Run(0.3f);
		Assert.Equal(0.005f, Time.fixedDeltaTime, 5);
		// A second power-up destroys the first, keeps time slowed and keeps pause disabled.
		var second = PowerUp(false);
		Run(0.3f);
		Assert.True(first == null);
		Assert.Equal(0.1f, Time.timeScale);
		Assert.True(GameManager.disablePause);
		// When the second one ends, timeScale is back at 1 and pause is allowed; the fixed step
		// only returns to 0.02 some 0.6 seconds later.
		Run(1.2f);
		Assert.True(second == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.disablePause);
		Run(0.6f);
		Assert.Equal(0.02f, Time.fixedDeltaTime, 5);
	}

	[Fact]
	public void TimeWarpKeepsTheSlowScaleUntilTimeSlowEasesBack()
	{
		SlowLevel();
		// A timewarp power-up holds timeScale at the level's slow scale of 0.5 and sets
		// isTimeWarping.
		PowerUp(true);
		Run(1.5f);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(GameManager.isTimeWarping);
		// A plain power-up during a warp leaves the 0.5 scale in place.
		PowerUp(false);
		Run(1.5f);
		Assert.Equal(0.5f, Time.timeScale);
		var slow = Obj("TimeSlow", Vector3.zero, "Untagged", typeof(TimeSlowAction));
		// With a duration of 1, TimeSlow eases time back: between 0.55 and 0.95 at 1.1 seconds,
		// then 1 by 1.3 seconds, when it ends the warp and destroys itself.
		slow.SendMessage("SetDuration", 1f);
		Run(1.1f);
		Assert.InRange(Time.timeScale, 0.55f, 0.95f);
		Run(0.2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameManager.isTimeWarping);
		Assert.True(slow == null);
	}

	/// <summary>
	/// Counts the messages that explosions and nukes send, and keeps the damage amount from the x
	/// of the last ApplyDamage.
	/// </summary>
	class Target : MonoBehaviour
	{
		public int hits, bounces, lost;
		public float damage;
		void ApplyDamage(Vector4 d) { hits++; damage = d.x; }
		void ApplyBounce(float b) { bounces++; }
		void BananaLost(int n) { lost++; }
	}

	static Target Thing(string tag, Vector3 pos)
	{
		return Obj(tag, pos, tag, typeof(Collider), typeof(Target)).GetComponent<Target>();
	}

	static GameObject Crate(Vector3 pos)
	{
		return Obj("Crate", pos, "Crate", typeof(Collider), typeof(BoxAction));
	}

	[Fact]
	public void PerfectPlayerThrowsAtAWholeCrateWhichBreaksAsUsed()
	{
		TapLevel();
		GameManager.crateUsed = false;
		GameManager.perfectPlayerActive = true;
		MonkPlayerControl.currentAmmo = new int[7];
		// The player has no ammo at all, so the throws seen here come from the perfect player
		// aiming by itself at the whole crate.
		var crate = Crate(new Vector3(2, 0.5f, 2)).GetComponent<BoxAction>();
		Run(1);
		// Cleared straight after the run because the flag is static and would carry into later
		// tests.
		GameManager.perfectPlayerActive = false;
		Assert.True(crate == null);
		Assert.True(GameManager.crateUsed);
		// A destroyed object compares equal to null, but its fields can still be read, so its last
		// state, -1, can be checked.
		Assert.Equal(-1, crate.state);
		Assert.InRange(GameManager.coconutsThrown, 1, 2);
	}

	[Fact]
	public void ExplosionsHurtAroundThemAndOnlyFriendlyOnesBreakCrates()
	{
		foreach (bool friendly in new[] { false, true })
		{
			Level();
			// A fixed seed makes the random choice of lost bananas repeat from run to run, giving
			// the exact counts below.
			Random.InitState(3);
			GameManager.crateUsed = false;
			MonkCamControl.shaking = new Vector2();
			var crate = Crate(new Vector3(1, 0, 0));
			var monkey = Thing("Monkey", new Vector3(-1, 0, 0));
			var far = Thing("Monkey", new Vector3(8, 0, 0));
			var bananas = new Target[8];
			for (int i = 0; i < 8; i++) bananas[i] = Thing("Banana", new Vector3(i * 0.2f - 0.7f, 0, 0.5f));
			var boom = (GameObject)Object.Instantiate(Resources.Load("ExplosionAPrefab"), Vector3.zero, Quaternion.identity);
			boom.GetComponent<MonkExplosion>().isFriendly = friendly;
			Host.Frame();
			// The monkey 1 unit from the blast takes 5 damage, the one 8 away is not hit, and the
			// camera starts shaking.
			Assert.Equal(5f, monkey.damage);
			Assert.Equal(0, far.hits);
			Assert.True(MonkCamControl.shaking.x > 0);
			Assert.Equal(friendly, GameManager.crateUsed);
			Assert.Equal(friendly, crate == null);
			// A hostile blast leaves the crate whole and in state 0.
			if (!friendly) Assert.Equal(0, crate.GetComponent<BoxAction>().state);
			int bounced = 0, lost = 0;
			foreach (var b in bananas)
			{
				// A banana is only ever lost if it also bounced.
				Assert.True(b.lost == 0 || b.bounces == 1);
				bounced += b.bounces; lost += b.lost;
			}
			// Friendly: every banana bounces. Hostile: 3 in 4 bounce, 1 in 4 of those is lost too.
			Assert.Equal(friendly ? 0 : 2, lost);
			Assert.Equal(friendly ? 8 : 6, bounced);
		}
	}

	[Fact]
	public void NukeHitsEveryMonkeyWhileBranchesShakeThenCollapses()
	{
		Level();
		GameManager.isNuking = false;
		var monkeys = new[] { Thing("Monkey", new Vector3(-9, 0, 5)), Thing("Monkey", new Vector3(9, 0, 9)) };
		var branch = Obj("Branch", new Vector3(4, 3, 4), "Untagged", typeof(TreeBranchAction));
		Host.Frame();
		Quaternion still = branch.transform.rotation;
		var nuke = (GameObject)Object.Instantiate(Resources.Load("NukonutExplosion"), new Vector3(2, 0, 1), Quaternion.identity);
		Run(1.1f);
		Assert.True(GameManager.isNuking);
		// Whatever point it is spawned at, the nuke moves itself to the origin.
		Assert.Equal(Vector3.zero, nuke.transform.position);
		// Every monkey is hit three times for 100 damage within 1.1 seconds, however far away it
		// is, while the branch shakes.
		foreach (var m in monkeys) { Assert.Equal(3, m.hits); Assert.Equal(100f, m.damage); }
		Assert.NotEqual(still, branch.transform.rotation);
		Run(3.1f);
		Assert.False(GameManager.isNuking);
		// About 4.2 seconds in, the nuke has ended and plays Collapse; by 6.3 seconds it is gone,
		// and the branch then stays still.
		Assert.True(nuke.animation.IsPlaying("Collapse"));
		Run(2.1f);
		Assert.True(nuke == null);
		Quaternion settled = branch.transform.rotation;
		Run(0.5f);
		Assert.Equal(settled, branch.transform.rotation);
	}
}
