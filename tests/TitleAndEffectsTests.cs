using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleAndEffectsTests
{
	static GameObject Go(string name, params System.Type[] types)
	{
		var g = new GameObject(name);
		foreach (var t in types) g.AddComponent(t);
		return g;
	}

	static void Frames(int n, float dt = 0.02f) { for (int i = 0; i < n; i++) Host.Frame(dt); }

	static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error")); }

	static Image[] Images(int n) { return Enumerable.Range(0, n).Select(i => Go("Vol" + i, typeof(Image)).GetComponent<Image>()).ToArray(); }

	// Audio

	[Fact]
	public void PlayAnySoundScalesVolumeByTheSettingAndPitchByTimeScale()
	{
		Host.Reset();
		GameManager.soundVolume = 2;
		Time.timeScale = 0.5f;
		AudioSource once = DdFn.PlayAnySound("Pop", 1.5f, 1.2f);
		Assert.Equal(0.9f, once.volume, 4);
		Assert.Equal(0.7f, once.pitch, 4);
		Assert.True(once.isPlaying && !once.loop);
		Assert.Equal("Pop", once.clip.name);
		AudioSource noTime = DdFn.PlayAnySoundNoTime("Buzz", 1, 1.2f, true);
		Assert.Equal(1.2f, noTime.pitch, 4);
		Assert.True(noTime.loop);
		AudioSource delayed = DdFn.PlayAnySoundDelay("Win", 1, 1.2f, 1);
		Assert.Equal(0.6f, delayed.volume, 4);
		Assert.Equal(1.2f, delayed.pitch, 4);
		AudioSource looped = DdFn.PlayAnySoundLoop("Rain", 1, 1);
		Assert.True(looped.loop);
		Host.AddScene("Other", () => { });
		Application.LoadLevel("Other");
		Frames(110);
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
		Time.timeScale = 0;
		DdFn.FadeSound(music, 1, 0);
		Frames(1);
		Assert.Equal(0.88f, music.volume, 4);
		DdFn.FadeSound(music, 0.5f, 0);
		Frames(1);
		Assert.Single(GameObject.FindGameObjectsWithTag("AudioFader"));
		float v = music.volume;
		Application.LoadLevel("Next");
		Frames(1);
		Assert.Equal(v - 0.5f * 0.98f * 0.02f, music.volume, 4);
		Time.timeScale = 1;
		Frames(150);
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
		Assert.Equal(0f, s.volume);
		Frames(8);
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
		Assert.Equal(0f, g.GetComponent<AudioSource>().volume);
		l.fadeIn = true;
		Frames(1);
		Assert.Equal(0.8f * 0.5f * 0.02f, g.GetComponent<AudioSource>().volume, 4);
		Frames(60);
		Assert.Equal(0.4f, g.GetComponent<AudioSource>().volume, 4);
		g.SendMessage("FadeOut");
		Frames(10);
		Assert.Equal(0.4f * 0.8f, g.GetComponent<AudioSource>().volume, 4);
		Frames(50);
		Assert.Equal(0f, g.GetComponent<AudioSource>().volume);
		NoErrors();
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
		Assert.Equal(new[] { false, false, true, false }, m.imageVol.Select(i => i.enabled));
		m.PressMe();
		Assert.Equal(3, PlayerPrefs.GetInt("MusicVolume"));
		Assert.Equal(0.999f, GameManager.currentMusic.volume, 4);
		Assert.Equal(new[] { false, false, false, true }, m.imageVol.Select(i => i.enabled));
		Assert.True(b.animation.IsPlaying("SoundButtonJiggle"));
		m.PressMe();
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
		System.Action press = () => { button.SendMessage("PressMe"); panel.SendMessage("PressMe"); };
		Frames(2);
		Assert.False(panel.animation.isPlaying);
		press();
		Assert.True(panel.animation.IsPlaying("UIOptionsIn") && button.animation.IsPlaying("UIOptionsJiggle"));
		Frames(10);
		press();
		Assert.True(panel.animation.IsPlaying("UIOptionsIn"));
		Frames(60);
		press();
		Assert.True(panel.animation.IsPlaying("UIOptionsOut") && button.animation.IsPlaying("UIOptionsJiggle"));
		Frames(60);
		press();
		Assert.True(panel.animation.IsPlaying("UIOptionsIn"));
		NoErrors();
	}
}
