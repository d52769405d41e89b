/*
 * Tests for the audio helpers, option buttons, material, sprite and transform effects, and the
 * title screen with its watermark, all run on Host's simulated engine. Each test calls Host.Reset,
 * builds objects directly or through a scene registered with Host.AddScene and loaded by
 * Application.LoadLevel, then advances time with Host.Frame and asserts on volumes, material
 * values, positions and PlayerPrefs. Most tests end by checking that Host.Log holds no entry
 * starting with "Error". The title tests share static fields that BuildTitle fills when its scene
 * loads, so assertions can reach objects created inside the scene callback.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleAndEffectsTests
{
	/// <summary>
	/// Creates a named object and adds each listed component type in order, so components added
	/// later can find the earlier ones on the same object.
	/// </summary>
	static GameObject Go(string name, params System.Type[] types)
	{
		var g = new GameObject(name);
		foreach (var t in types) g.AddComponent(t);
		return g;
	}

	/// <summary>
	/// Advances the simulation n frames of dt seconds each; the default 0.02 s makes 50 frames one
	/// second, which is the scale most timings below are counted in.
	/// </summary>
	static void Frames(int n, float dt = 0.02f) { for (int i = 0; i < n; i++) Host.Frame(dt); }

	/// <summary>
	/// Fails the test if any log line starts with "Error", so scripts that log errors without
	/// throwing still fail.
	/// </summary>
	static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error")); }

	/// <summary>
	/// Builds n separate objects, each with one Image, for the buttons' level indicators; index i
	/// stands for level i in the option tests.
	/// </summary>
	static Image[] Images(int n) { return Enumerable.Range(0, n).Select(i => Go("Vol" + i, typeof(Image)).GetComponent<Image>()).ToArray(); }

	// Audio

	[Fact]
	public void PlayAnySoundScalesVolumeByTheSettingAndPitchByTimeScale()
	{
		Host.Reset();
		GameManager.soundVolume = 2;
		Time.timeScale = 0.5f;
		AudioSource once = DdFn.PlayAnySound("Pop", 1.5f, 1.2f);
		// Each expected volume in this test equals volume × GameManager.soundVolume × 0.3, for
		// example 1.5 × 2 × 0.3 = 0.9, and 1 × 2 × 0.3 = 0.6 for the delayed sound.
		Assert.Equal(0.9f, once.volume, 4);
		Assert.Equal(0.7f, once.pitch, 4);
		Assert.True(once.isPlaying && !once.loop);
		Assert.Equal("Pop", once.clip.name);
		AudioSource noTime = DdFn.PlayAnySoundNoTime("Buzz", 1, 1.2f, true);
		// With timeScale at 0.5 the plain call's pitch differs from 1.2, but the NoTime and Delay
		// variants keep 1.2 exactly, so only the plain variant follows timeScale.
		Assert.Equal(1.2f, noTime.pitch, 4);
		Assert.True(noTime.loop);
		AudioSource delayed = DdFn.PlayAnySoundDelay("Win", 1, 1.2f, 1);
		Assert.Equal(0.6f, delayed.volume, 4);
		Assert.Equal(1.2f, delayed.pitch, 4);
		AudioSource looped = DdFn.PlayAnySoundLoop("Rain", 1, 1);
		Assert.True(looped.loop);
		Host.AddScene("Other", () => { });
		Application.LoadLevel("Other");
		// 110 frames is 2.2 s after the level change.
		Frames(110);
		// Only the plain one-shot is gone; the NoTime, delayed and looped sources survive the
		// load, and the loop keeps playing.
		Assert.True(once == null);
		Assert.True(noTime != null && delayed != null && looped != null && looped.isPlaying);
		NoErrors();
	}

	[Fact]
	public void FadeSoundFadesOnUnscaledTimeWithOneFaderPerSource()
	{
		Host.Reset();
		GameManager.soundVolume = 1;
		AudioSource music = DdFn.PlayAnySoundNoTime("Theme", 3, 1, true);
		Assert.Equal(0.9f, music.volume, 4);
		// With timeScale at zero any fade progress seen below must come from unscaled time.
		Time.timeScale = 0;
		DdFn.FadeSound(music, 1, 0);
		Frames(1);
		// A fade rate of 1 per second over one 0.02 s frame takes 0.9 down to 0.88.
		Assert.Equal(0.88f, music.volume, 4);
		DdFn.FadeSound(music, 0.5f, 0);
		Frames(1);
		// The second FadeSound on the same source leaves exactly one AudioFader-tagged object, so
		// the faders are not stacked.
		Assert.Single(GameObject.FindGameObjectsWithTag("AudioFader"));
		float v = music.volume;
		Application.LoadLevel("Next");
		Frames(1);
		// This frame's drop is computed from the newer rate of 0.5, and it still happens after a
		// level load, so the fader outlives scene changes.
		Assert.Equal(v - 0.5f * 0.98f * 0.02f, music.volume, 4);
		Time.timeScale = 1;
		Frames(150);
		// 150 frames at rate 0.5 is well past the time needed to reach zero, after which the fader
		// removes itself.
		Assert.True(music.volume <= 0.0001f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("AudioFader"));
		NoErrors();
	}

	[Fact]
	public void NoFadeAtZeroSoundVolume()
	{
		Host.Reset();
		GameManager.soundVolume = 0;
		AudioSource s = Go("Music", typeof(AudioSource)).GetComponent<AudioSource>();
		s.volume = 0.5f;
		DdFn.FadeSound(s, 1, 0);
		DdFn.FadeSoundIn(s, 1, 0, 1);
		Frames(10);
		// With sound volume 0, neither FadeSound nor FadeSoundIn touches the volume or creates a
		// fader.
		Assert.Equal(0.5f, s.volume);
		Assert.Empty(GameObject.FindGameObjectsWithTag("AudioFader"));
	}

	[Fact]
	public void FadeSoundInWaitsForItsDelayThenRisesToTheTarget()
	{
		Host.Reset();
		GameManager.soundVolume = 1;
		AudioSource s = Go("Music", typeof(AudioSource)).GetComponent<AudioSource>();
		s.volume = 0;
		DdFn.FadeSoundIn(s, 2, 0.5f, 0.4f);
		Frames(20);
		// 20 frames is 0.4 s, still inside the 0.5 s wait, so the volume must not have moved yet.
		Assert.Equal(0f, s.volume);
		Frames(8);
		// By 28 frames (0.56 s) the rise has started but is still below the 0.4 target.
		Assert.True(s.volume > 0 && s.volume < 0.4f);
		Frames(50);
		Assert.True(s.volume >= 0.4f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("AudioFader"));
		NoErrors();
	}

	[Fact]
	public void AudioVolumeLockFollowsTheSoundSettingAndFades()
	{
		Host.Reset();
		GameManager.soundVolume = 0.8f;
		GameObject g = Go("Heli", typeof(AudioSource));
		g.GetComponent<AudioSource>().volume = 1;
		AudioVolumeLock l = g.AddComponent<AudioVolumeLock>();
		l.eventualAudioVolume = 0.5f;
		l.disableSoundAtStart = true;
		Frames(99);
		// disableSoundAtStart keeps the source silent through 99 frames, or 1.98 s.
		Assert.Equal(0f, g.GetComponent<AudioSource>().volume);
		l.fadeIn = true;
		Frames(1);
		// Setting fadeIn makes the first frame give 0.02 of the locked target, 0.8 × 0.5 = 0.4, so
		// the target is reached after about one second.
		Assert.Equal(0.8f * 0.5f * 0.02f, g.GetComponent<AudioSource>().volume, 4);
		Frames(60);
		// After 61 frames the volume is held at exactly soundVolume × eventualAudioVolume.
		Assert.Equal(0.4f, g.GetComponent<AudioSource>().volume, 4);
		g.SendMessage("FadeOut");
		Frames(10);
		// Ten frames (0.2 s) after FadeOut the volume has lost 20 % of 0.4, a one-second fade.
		Assert.Equal(0.4f * 0.8f, g.GetComponent<AudioSource>().volume, 4);
		Frames(50);
		Assert.Equal(0f, g.GetComponent<AudioSource>().volume);
		NoErrors();
	}

	[Fact]
	public void AudioVolumeLockWithoutFadeInSoundsAfterItsStartDelay()
	{
		Host.Reset();
		GameManager.soundVolume = 0.8f;
		AudioSource s = null;
		Host.AddScene("Level", () =>
		{
			s = Go("Heli", typeof(AudioSource), typeof(AudioVolumeLock)).GetComponent<AudioSource>();
			s.GetComponent<AudioVolumeLock>().eventualAudioVolume = 0.5f;
			s.GetComponent<AudioVolumeLock>().disableSoundAtStart = true;
		});
		Application.LoadLevel("Level");
		Frames(99);
		// Here fadeIn stays false: the volume is still 0 after 1.98 s and jumps straight to 0.4 by
		// 2.02 s.
		Assert.Equal(0f, s.volume);
		Frames(2);
		Assert.Equal(0.4f, s.volume, 4);
	}

	// Options

	[Fact]
	public void MusicButtonCyclesZeroToThreeAndSetsThePlayingMusicVolume()
	{
		Host.Reset();
		PlayerPrefs.SetInt("MusicVolume", 2);
		GameManager.currentMusic = Go("Theme", typeof(AudioSource)).GetComponent<AudioSource>();
		GameObject b = Go("Music", typeof(Animation));
		MusicButtonAction m = b.AddComponent<MusicButtonAction>();
		m.imageVol = Images(4);
		Frames(1);
		// The saved level 2 enables only image 2 after the first frame; the images mirror the
		// level by index.
		Assert.Equal(new[] { false, false, true, false }, m.imageVol.Select(i => i.enabled));
		m.PressMe();
		Assert.Equal(3, PlayerPrefs.GetInt("MusicVolume"));
		// Pressing moves level 2 to 3, saves it, and sets the current music's volume to 0.999.
		Assert.Equal(0.999f, GameManager.currentMusic.volume, 4);
		Assert.Equal(new[] { false, false, false, true }, m.imageVol.Select(i => i.enabled));
		Assert.True(b.animation.IsPlaying("SoundButtonJiggle"));
		m.PressMe();
		// Pressing at level 3 wraps to 0 and silences the music.
		Assert.Equal(0, PlayerPrefs.GetInt("MusicVolume"));
		Assert.Equal(0f, GameManager.currentMusic.volume);
		Assert.True(m.imageVol[0].enabled && !m.imageVol[3].enabled);
		NoErrors();
	}

	[Fact]
	public void VibrationButtonTogglesAndVibratesWhenSwitchedOn()
	{
		Host.Reset();
		VibrationButtonAction v = Go("Vib", typeof(Animation)).AddComponent<VibrationButtonAction>();
		v.imageVol = Images(2);
		Frames(1);
		Assert.True(v.imageVol[0].enabled && !v.imageVol[1].enabled);
		v.PressMe();
		Assert.Equal(1, PlayerPrefs.GetInt("VibrationLevel"));
		Assert.Equal(1, GameManager.vibrationLevel);
		// Host.Vibrations counts device vibrations: switching on vibrates once, and switching off
		// adds none.
		Assert.Equal(1, Host.Vibrations);
		Assert.True(v.imageVol[1].enabled && !v.imageVol[0].enabled);
		v.PressMe();
		Assert.Equal(0, PlayerPrefs.GetInt("VibrationLevel"));
		Assert.Equal(0, GameManager.vibrationLevel);
		Assert.Equal(1, Host.Vibrations);
		NoErrors();
	}

	[Fact]
	public void OptionsPanelSlidesInAndOutAndIgnoresPressesWhileMoving()
	{
		Host.Reset();
		GameObject panel = Go("Options", typeof(Animation), typeof(OptionsParentAction));
		GameObject button = Go("OptionsButton", typeof(Animation), typeof(OptionButtonAction));
		// Each press mimics a UI click by sending PressMe to both the button and the panel.
		System.Action press = () => { button.SendMessage("PressMe"); panel.SendMessage("PressMe"); };
		Frames(2);
		Assert.False(panel.animation.isPlaying);
		press();
		Assert.True(panel.animation.IsPlaying("UIOptionsIn") && button.animation.IsPlaying("UIOptionsJiggle"));
		Frames(10);
		press();
		// A press 0.2 s into the slide-in is ignored, and UIOptionsIn keeps playing.
		Assert.True(panel.animation.IsPlaying("UIOptionsIn"));
		Frames(60);
		press();
		// Once the slide-in has finished, the next press plays UIOptionsOut and the button jiggles
		// again.
		Assert.True(panel.animation.IsPlaying("UIOptionsOut") && button.animation.IsPlaying("UIOptionsJiggle"));
		Frames(60);
		press();
		Assert.True(panel.animation.IsPlaying("UIOptionsIn"));
		NoErrors();
	}

	// Effects (frames of 0.25 s keep the times exact)

	static void Near(Vector3 e, Vector3 a) { Assert.True(Vector3.Distance(e, a) < 0.001f, e + " != " + a); }

	static Material Mat(GameObject g) { return g.GetComponent<Renderer>().material; }

	[Fact]
	public void MaterialEffectsChangeTheirMaterials()
	{
		Host.Reset();
		GameObject col = Go("Col", typeof(Renderer));
		Mat(col).SetColor("_TintColor", new Color(0.5f, 0.25f, 0.5f, 1));
		Mat(col).SetFloat("_Cutoff", 0.2f);
		ChangeMatColor c = col.AddComponent<ChangeMatColor>();
		c.colorName = "_TintColor"; c.startColorSameAsMaterial = true; c.startColorBoost = new Vector4(2, 2, 2, 1); c.colorSpeed = 1;
		ChangeMatFloat f = col.AddComponent<ChangeMatFloat>();
		f.floatName = "_Cutoff"; f.startFloatSameAsMaterial = true; f.floatEnd = 1; f.floatSpeed = 1; f.floatDelay = 0.5f;
		GameObject blink = Go("Blink", typeof(Renderer));
		BlinkMatColor b = blink.AddComponent<BlinkMatColor>();
		b.colorName = "_Color"; b.blinkColor = new Color(1, 0, 0, 1); b.blinkDuration = 0.5f;
		GameObject uv = Go("UV", typeof(Renderer), typeof(MatUVOffset));
		uv.GetComponent<MatUVOffset>().speedX = 0.5f;
		var reds = new System.Collections.Generic.List<float>();
		for (int i = 0; i < 3; i++) { Host.Frame(0.25f); reds.Add(Mat(blink).color.r); }
		// After three 0.25 s frames the tint still has the material's own RGB, but its alpha has
		// gone from 1 to 0.5.
		Assert.Equal(new Color(0.5f, 0.25f, 0.5f, 0.5f), Mat(col).GetColor("_TintColor"));
		// The float changes only after its 0.5 s delay; at 0.75 s it has moved from 0.2 to 0.4.
		Assert.Equal(0.4f, Mat(col).GetFloat("_Cutoff"), 4);
		// speedX 0.5 over 0.75 s gives an x offset of 0.375.
		Assert.Equal(new Vector2(0.375f, -0.1875f), Mat(uv).GetTextureOffset("_MainTex"));
		uv.GetComponent<Renderer>().material = new Material();
		// UpdateMat makes the component pick up the renderer's newly assigned material.
		uv.SendMessage("UpdateMat");
		for (int i = 0; i < 6; i++) { Host.Frame(0.25f); reds.Add(Mat(blink).color.r); }
		// On the new material the offset continues from the total elapsed time of 2.25 s: 0.5 ×
		// 2.25 = 1.125 appears as 0.125, and y keeps falling to -0.5625.
		Assert.Equal(new Vector2(0.125f, -0.5625f), Mat(uv).GetTextureOffset("_MainTex"));
		Assert.Equal(1f, Mat(col).GetFloat("_Cutoff"), 4);
		// The sampled reds show the blink colour (1) and an in-between value (0.5) across the nine
		// frames.
		Assert.Contains(1f, reds);
		Assert.Contains(0.5f, reds);
		NoErrors();
	}

	[Fact]
	public void SharedMaterialScrollsOnUnscaledTimeOnlyWhenTimeProof()
	{
		Host.Reset();
		Material proof = new Material(), plain = new Material();
		Go("A", typeof(MatUVOffsetSelect)).GetComponent<MatUVOffsetSelect>().theMat = proof;
		MatUVOffsetSelect s = Go("B", typeof(MatUVOffsetSelect)).GetComponent<MatUVOffsetSelect>();
		s.theMat = proof; s.speedY = 0.5f; s.timeProof = true;
		Go("C", typeof(MatUVOffsetSelect)).GetComponent<MatUVOffsetSelect>().theMat = plain;
		Time.timeScale = 0;
		Frames(3, 0.25f);
		// Two components share one material, but at timeScale 0 only the timeProof one moves it:
		// 0.75 s of unscaled time at speedY 0.5 gives y 0.375.
		Assert.Equal(new Vector2(0.75f, 0.375f), proof.mainTextureOffset);
		// The material driven only by a non-timeProof component stays at the origin while time is
		// stopped.
		Assert.Equal(new Vector2(0, 0), plain.mainTextureOffset);
	}

	[Fact]
	public void SpriteAnimatorsStepThroughTheSheetAndEndUnlessLooping()
	{
		Host.Reset();
		GameObject once = Go("Once", typeof(Renderer));
		ddSpriteAnimator a = once.AddComponent<ddSpriteAnimator>();
		a.framesPerSecond = 4; a.doesLoop = false;
		// Five tiles a frame step from tile 20 past the last one, 24.
		ddSpriteAnimator skip = Go("Skip", typeof(Renderer)).AddComponent<ddSpriteAnimator>();
		skip.framesPerSecond = 20; skip.doesLoop = false;
		Material sheet = new Material(), sheetB = new Material();
		ddSpriteAnimatorUI ui = Go("UI").AddComponent<ddSpriteAnimatorUI>();
		ui.theMat = sheet; ui.framesPerSecond = 4;
		ddSpriteAnimatorUI uiOnce = Go("UIOnce").AddComponent<ddSpriteAnimatorUI>();
		uiOnce.theMat = sheetB; uiOnce.framesPerSecond = 10; uiOnce.doesLoop = false;
		Frames(8, 0.25f);
		// The fast non-looping animator has run off the end of the sheet and destroyed its own
		// object within 2 s.
		Assert.True(skip == null);
		// A texture scale of 0.2 per axis means each frame shows one tile of a 5×5 sheet.
		Assert.Equal(new Vector2(0.2f, 0.2f), Mat(once).GetTextureScale("_MainTex"));
		Assert.Equal(new Vector2(0.4f, 0.6f), Mat(once).GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.6f, 0.6f), sheet.GetTextureOffset("_MainTex"));
		Frames(2, 0.25f);
		// The UI animator at 10 fps without looping is destroyed by 2.5 s.
		Assert.True(uiOnce == null);
		Frames(15, 0.25f);
		// 25 tiles at 4 fps last 6.25 s, so the non-looping renderer animator is gone by then
		// while the looping UI one is still alive.
		Assert.True(once == null);
		Assert.Equal(new Vector2(0, 0.8f), sheet.GetTextureOffset("_MainTex"));
		Assert.True(ui != null);
	}

	[Fact]
	public void TransformEffectsFollowParentAndPlace()
	{
		Host.Reset();
		GameObject cam = Go("Cam", typeof(Camera));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		GameObject iris = Go("Iris", typeof(Animation), typeof(IrisWipeAction));
		// The iris is placed one unit behind the camera along its forward axis: camera z of -10
		// gives -11.
		Near(new Vector3(0, 0, -11), iris.transform.position);
		Assert.True(iris.animation.IsPlaying("IrisWipe"));
		GameObject target = Go("Target");
		target.transform.position = new Vector3(1, 2, 3);
		GameObject follower = Go("Follower", typeof(DdAttach));
		follower.SendMessage("Follow", target);
		GameObject parent = Go("Parent");
		GameObject leaver = Go("Leaver", typeof(DeParent)), stayer = Go("Stayer", typeof(DestroyIfNoParent));
		leaver.GetComponent<DeParent>().unparentTime = 0.5f;
		leaver.transform.parent = stayer.transform.parent = parent.transform;
		GameObject looker = Go("Looker", typeof(EditModeLookAt));
		looker.transform.position = new Vector3(3, 0, 0);
		Frames(2, 0.25f);
		// At 0.5 s the leaver is still parented, so it unparents only after unparentTime has
		// passed.
		Assert.Same(parent.transform, leaver.transform.parent);
		cam.transform.position = new Vector3(5, 0, 0);
		cam.transform.forward = Vector3.right;
		target.transform.position = new Vector3(4, 4, 4);
		Frames(1, 0.25f);
		Assert.Null(leaver.transform.parent);
		// After the camera moves to (5,0,0) facing +x, the iris follows to one unit behind it and
		// faces back along -x.
		Near(new Vector3(4, 0, 0), iris.transform.position);
		Near(Vector3.left, iris.transform.forward);
		Near(target.transform.position, follower.transform.position);
		Near(Vector3.left, looker.transform.forward);
		Object.Destroy(target);
		stayer.transform.parent = null;
		Frames(2, 0.25f);
		// Losing its parent destroys the stayer within 0.5 s, but the follower outlives its
		// destroyed target for at least that long.
		Assert.True(stayer == null && follower != null);
		Frames(4, 0.25f);
		// The follower is gone by 1.5 s after the target's destruction.
		Assert.True(follower == null);
		NoErrors();
	}

	[Fact]
	public void RayPlaceSitsOnTheGroundAndPositionToCameraKeepsTheViewportPoint()
	{
		Host.Reset();
		GameObject cam = Go("Cam", typeof(Camera));
		cam.tag = "MainCamera";
		GameObject ground = Go("Ground", typeof(Collider));
		ground.transform.position = new Vector3(0, -0.5f, 20);
		ground.transform.localScale = new Vector3(10, 1, 10);
		GameObject g = Go("Thing");
		g.transform.position = new Vector3(2, 3, 20);
		DdFn.RayPlace(g, 0.5f);
		// The ground's top face is at y 0 (centre -0.5, height 1), and the object is set 0.5 above
		// it, keeping x and z.
		Near(new Vector3(2, 0.5f, 20), g.transform.position);
		g.transform.position = new Vector3(1, 1, 10);
		// With the camera at the origin, (1,1,10) is pulled to depth 5 along the same view ray,
		// giving (0.5,0.5,5).
		Near(new Vector3(0.5f, 0.5f, 5), DdFn.PositionToCamera(g, 5));
	}

	[Fact]
	public void TestComponentsDoWhatTheySay()
	{
		Host.Reset();
		GUI.labels.Clear();
		GameManager.monkeyCount = 4;
		GameObject cam = Go("Cam", typeof(Camera), typeof(TestGUI));
		GameObject display = Go("Display", typeof(Renderer));
		cam.AddComponent<RenderGrabber>().display = display.GetComponent<Renderer>();
		GameObject runner = Go("Runner", typeof(Animation), typeof(ddTestAnimPlay));
		GameObject part = Go("Part", typeof(ParticleSystem), typeof(TestPart));
		Host.Frame(0.25f);
		// One frame is enough for each test component to apply its setup: animation speed, stopped
		// emission, a 128-wide render texture and the two GUI labels.
		Assert.Equal(1.25f, runner.animation["RunA"].speed);
		Assert.Equal(0f, part.GetComponent<ParticleSystem>().emissionRate);
		Assert.Equal(128, Mat(display).mainTexture.width);
		Assert.Equal(new[] { "FPS: 0", "MonkeysOnScreen: 4" }, GUI.labels);
		Mat(display).mainTexture = null;
		Frames(100, 0.25f);
		// Clearing the display texture is not undone over 100 more frames, so the grabber assigns
		// it only once.
		Assert.Null(Mat(display).mainTexture);
		// After enough 0.25 s frames the FPS label shows 0.25.
		Assert.Contains("FPS: 0.25", GUI.labels);
		NoErrors();
	}

	// Title screen and watermark

	static GameObject heli, ambience, titleScreen, titleMonkey, white;

	static WatermarkAction Watermark()
	{
		// The object is built inactive, so WatermarkAction's startup waits until its image and the
		// Plus children exist.
		GameObject g = new GameObject("Watermark");
		g.SetActive(false);
		g.tag = "Watermark";
		WatermarkAction w = g.AddComponent<WatermarkAction>();
		w.myImage = g.AddComponent<Image>();
		GameObject plus = Go("Plus");
		plus.transform.parent = g.transform;
		// Under Plus only Part0 starts active; the watermark tests then check which child the plus
		// state turns on.
		for (int i = 0; i < 3; i++) { GameObject k = Go("Part" + i); k.transform.parent = plus.transform; k.SetActive(i == 0); }
		g.SetActive(true);
		return w;
	}

	static void BuildTitle()
	{
		// BuildTitle runs as the TitleScreen scene's builder and stores the objects the title
		// tests assert on in the static fields.
		GameObject cam = Go("Main Camera", typeof(Camera), typeof(Animation));
		cam.tag = "MainCamera";
		GameObject intro = Go("Intro");
		heli = Go("Heli", typeof(Animation), typeof(AudioSource));
		heli.animation.clip = new AnimationClip { name = "MonkeyAttack" };
		ambience = Go("Ambience", typeof(AudioSource), typeof(AudioVolumeLock));
		ambience.GetComponent<AudioVolumeLock>().eventualAudioVolume = 0.3f;
		ambience.GetComponent<AudioVolumeLock>().fadeIn = true;
		heli.transform.parent = ambience.transform.parent = intro.transform;
		titleScreen = Go("TitleCanvas", typeof(Animation));
		titleMonkey = Go("TitleMonkey", typeof(Animation), typeof(CapsuleCollider), typeof(TitleMonkeyAction));
		titleMonkey.transform.position = new Vector3(0, 2, 0);
		TitleScreenAction t = Go("Title").AddComponent<TitleScreenAction>();
		t.heliGO = heli;
		t.mankGOA = Go("MankA", typeof(Animation));
		t.mankGOE = Go("MankE", typeof(Animation));
		t.titleScreenGO = titleScreen;
		t.titleMonkeyGO = titleMonkey;
		t.treesRepeatParent = Go("Trees");
		Watermark();
		GameObject overlay = Go("Overlay", typeof(Canvas));
		// The white panel starts fully transparent and is the overlay's first child, ahead of
		// Logo.
		white = new GameObject("ScreenWhitePanel");
		white.AddComponent<Image>().color = new Color(1, 1, 1, 0);
		white.AddComponent<ScreenWhiteAction>();
		white.transform.parent = overlay.transform;
		Go("Logo").transform.parent = overlay.transform;
	}

	static void LoadTitle()
	{
		Host.AddScene("TitleScreen", BuildTitle);
		Host.AddScene("Overworld01", () => { });
		// TitleScreenAction.state is static, so it keeps its value between tests; it is set here
		// before the scene loads.
		TitleScreenAction.state = 5;
		Application.LoadLevel("TitleScreen");
		Frames(1);
	}

	/// <summary>
	/// PlayerPrefs keys whose values the title screen sets or reads, in the order of the expected
	/// arrays below.
	/// </summary>
	static readonly string[] Seeded = { "SoundVolume", "MusicVolume", "VibrationLevel", "CurrentSpins", "CurrentLives", "CurrentWorld", "CurrentLevel", "ItemID0", "ItemID1", "ItemID2" };

	[Fact]
	public void TitleSeedsTheFirstPlayThenATapSkipsTheIntroAndAPunchLoadsTheOverworld()
	{
		Host.Reset();
		LoadTitle();
		// With no NotFirstPlay key the title seeds these first-play defaults, and sound volume 3
		// is loaded into GameManager.
		Assert.Equal(new[] { 3, 3, 1, 5, 9, 1, 1, -1, -1, -1 }, Seeded.Select(PlayerPrefs.GetInt));
		Assert.Equal(3f, GameManager.soundVolume);
		Assert.False(GameManager.isProMode);
		Assert.True(GameManager.disableCoconuts && !titleScreen.activeSelf && heli.animation.IsPlaying("MonkeyAttack"));
		Frames(10);
		Host.MouseDown(new Vector3(600, 300, 0));
		Frames(2);
		Host.MouseUp();
		Assert.True(heli.GetComponent<AudioSource>().volume < 1);
		// The tap moves the white panel behind Logo, to index 1 of the overlay.
		Assert.Same(white.transform, white.transform.parent.GetChild(1));
		Frames(97);
		Assert.False(titleScreen.activeSelf);
		Frames(2);
		// The title canvas stays hidden until about 100 frames after the tap, then enters.
		Assert.True(titleScreen.activeSelf && titleScreen.animation.IsPlaying("TitleScreenEnter"));
		Assert.True(titleMonkey.transform.position.y < -2);
		Frames(60);
		Assert.False(GameManager.disableCoconuts || heli.activeSelf);
		Assert.Equal(0f, ambience.GetComponent<AudioSource>().volume);
		Assert.Equal(2f, titleMonkey.transform.position.y, 3);
		Assert.Equal(0f, white.GetComponent<Image>().color.a);
		AudioSource music = GameManager.currentMusic;
		Assert.True(music.loop && music.isPlaying && music.clip.name == "CPIntroB");
		// Intro music loops at 1.9 × musicVolume 3 × 0.3 = 1.71.
		Assert.Equal(1.9f * 3 * 0.3f, music.volume, 4);
		WatermarkAction w = Object.FindObjectsOfType<WatermarkAction>().Single();
		Assert.Equal(0f, w.myImage.color.a);
		// A punch on the title monkey vibrates once and disables its collider, so a second hit
		// cannot register.
		titleMonkey.SendMessage("ApplyDamage", new Vector4(1, 0, 0, 0));
		Assert.Equal(1, Host.Vibrations);
		Assert.False(titleMonkey.GetComponent<CapsuleCollider>().enabled);
		Frames(2);
		Assert.True(Camera.main.animation.IsPlaying("CameraOut"));
		Assert.NotEqual(2f, titleMonkey.transform.position.y);
		Frames(40);
		// 42 frames after the punch the title is still loaded; by 62 frames Overworld01 has
		// loaded.
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Frames(20);
		Assert.Equal("Overworld01", Application.loadedLevelName);
		Assert.True(w.myImage.color.a > 0 && w.myImage.color.a < 0.5f);
		// The music survives the load into Overworld01 but has dropped below its title level of
		// 1.71.
		Assert.True(music != null && music.volume < 1.7f);
		NoErrors();
	}

	[Fact]
	public void TitleSeedsOnlyOnceReadsTheSettingsAndFollowsThePlusFlag()
	{
		Host.Reset();
		PlayerPrefs.SetInt("NotFirstPlay", 1);
		PlayerPrefs.SetInt("CurrentLives", 2);
		PlayerPrefs.SetInt("MusicVolume", 1);
		PlayerPrefs.SetInt("SoundVolume", 2);
		PlayerPrefs.SetInt("GotMonkeyPopPlus", 1);
		LoadTitle();
		// With NotFirstPlay set nothing is seeded: stored values stay and unset keys read 0.
		Assert.Equal(new[] { 2, 1, 0, 0, 2, 0, 0, 0, 0, 0 }, Seeded.Select(PlayerPrefs.GetInt));
		Assert.Equal(1f, GameManager.musicVolume);
		Assert.Equal(2f, GameManager.soundVolume);
		Assert.True(GameManager.isProMode);
		Frames(45);
		Assert.True(heli.GetComponent<AudioSource>().volume < 1);
		Assert.Equal(0f, white.GetComponent<Image>().color.a);
		Frames(360);
		// Without a tap the intro runs through, and after 406 frames the screen ends fully white.
		Assert.Equal(1f, white.GetComponent<Image>().color.a);
		NoErrors();
	}

	[Fact]
	public void WatermarkShowsOutsideTheTitleWithPlusForOwners()
	{
		Host.Reset();
		PlayerPrefs.SetInt("GotMonkeyPopPlus", 1);
		PlayerPrefs.SetInt("CurrentLives", 2);
		WatermarkAction w = Watermark();
		// Before its first frame the watermark image is fully opaque.
		Assert.Equal(1f, w.myImage.color.a);
		Frames(1);
		Assert.Equal(0.5f, w.myImage.color.a);
		Assert.Equal("WatermarkPlus", w.myImage.sprite.name);
		Assert.True(w.transform.GetChild(0).GetChild(2).gameObject.activeSelf);
		// For a plus owner the first frame shows the plus sprite, turns on Part2 and raises lives
		// from 2 to 11; more frames leave the 11 unchanged.
		Assert.Equal(11, PlayerPrefs.GetInt("CurrentLives"));
		Frames(5);
		Assert.Equal(11, PlayerPrefs.GetInt("CurrentLives"));
	}

	[Fact]
	public void WatermarkInTheTitleWaitsForKickOffThenFadesToHalfOnUnscaledTime()
	{
		Host.Reset();
		PlayerPrefs.SetInt("CurrentLives", 2);
		Host.AddScene("TitleScreen", () => Watermark());
		Application.LoadLevel("TitleScreen");
		WatermarkAction w = Object.FindObjectsOfType<WatermarkAction>().Single();
		Time.timeScale = 0;
		Host.KeyDown(KeyCode.M);
		Host.KeyDown(KeyCode.W);
		Frames(10);
		// In the title the watermark stays invisible until KickOff, and the M and W key presses
		// change neither the plus flag nor the lives.
		Assert.Equal(0f, w.myImage.color.a);
		Assert.Equal(0, PlayerPrefs.GetInt("GotMonkeyPopPlus"));
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLives"));
		w.SendMessage("KickOff");
		Application.LoadLevel("Overworld01");
		Frames(50);
		// At timeScale 0, 50 frames (1 s of unscaled time) after KickOff the alpha is 0.15, and it
		// settles at 0.5 after 4 s.
		Assert.Equal(0.15f, w.myImage.color.a, 3);
		Assert.Null(w.myImage.sprite);
		// Without the plus flag the sprite stays null and Part1 is inactive.
		Assert.False(w.transform.GetChild(0).GetChild(1).gameObject.activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLives"));
		Frames(150);
		Assert.Equal(0.5f, w.myImage.color.a);
	}
}
