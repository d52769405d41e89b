using System;
using UnityEngine;
using UnityEngine.UI;

// The start: plays the engine's part for one level, built in code, and prints what happens.
public static class Program
{
	public static void Main()
	{
		// Also empties the in-memory PlayerPrefs, so values saved by an earlier run do not leak
		// into the printed results.
		Host.Reset();
		// A fixed seed makes every run take the same random choices.
		UnityEngine.Random.InitState(1);
		Host.AddScene("Level0101", BuildLevel);
		Application.LoadLevel("Level0101");

		// The objectives come in; a tap sends them away and the countdown starts the match.
		UIObjectivesAction objectives = null;
		while (objectives == null) { Host.Frame(); objectives = (UIObjectivesAction)UnityEngine.Object.FindObjectOfType(typeof(UIObjectivesAction)); }
		// 100 frames are 2 s at the default 0.02 s step.
		Frames(100);
		Text[] texts = objectives.GetComponentsInChildren<Text>();
		Console.WriteLine("Objectives: " + texts[0].text + " / " + texts[1].text);
		// The press is seen in the tap's own frame. The release is queued and seen in the next
		// frame, which is the first frame of the countdown loop.
		Tap(Vector3.zero);
		int frames = 0;
		while (!GameManager.matchStarted) { Host.Frame(); frames++; }
		Console.WriteLine("Match started after the countdown (" + frames + " frames)");

		// Tap where the monkeys are until the match ends.
		while (!GameManager.matchEnded)
		{
			GameObject[] monkeys = GameObject.FindGameObjectsWithTag("Monkey");
			if (monkeys.Length > 0) Tap(Camera.main.WorldToScreenPoint(monkeys[0].transform.position));
			// Each pass is 16 frames (the tap's one plus these 15), so taps come 0.32 s apart.
			Frames(15);
		}
		Console.WriteLine((GameManager.matchLost ? "Lost" : "Won") + ": score " + GameManager.matchScore + ", bananas kept " + GameManager.bananaCount
			+ ", monkeys defeated " + GameManager.monkeysDefeated + "/" + GameManager.monkeysTotal + ", coconuts thrown " + GameManager.coconutsThrown + ", hits " + GameManager.coconutMonkeyHitCount);

		// The end screens; taps skip the tally and leave for the overworld.
		while (Application.loadedLevelName == "Level0101")
		{
			// A load asked for during a frame runs at that frame's end, so the loop condition sees
			// the new level right after the frame that caused it.
			Frames(25);
			Tap(Vector3.zero);
		}
		Console.WriteLine("Final score " + GameManager.matchScore + ", achievements: " + string.Join(", ", GameManager.lastPlayAchievements));
		Console.WriteLine("Saved: LevelBeaten0101 " + PlayerPrefs.GetInt("LevelBeaten0101") + ", HighScore0101 " + PlayerPrefs.GetInt("HighScore0101")
			+ ", BananasTaken0101 " + PlayerPrefs.GetInt("BananasTaken0101"));
		Console.WriteLine("Loaded " + Application.loadedLevelName);
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Host.Frame();
	}

	static void Tap(Vector3 screen)
	{
		Host.MouseDown(screen);
		Host.Frame();
		Host.MouseUp();
	}

	/// <summary>
	/// Runs inside Host.LoadLevel, outside any frame, so components on active objects get Awake and
	/// OnEnable as they are added; Start waits for the first frame.
	/// </summary>
	static void BuildLevel()
	{
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 12, -14);
		cam.transform.LookAt(Vector3.zero);

		var ground = new GameObject("Ground");
		ground.AddComponent<Collider>();
		ground.transform.localScale = new Vector3(40, 1, 40);
		ground.transform.position = new Vector3(0, -0.5f, 0);

		new GameObject("InputPlus").AddComponent<InputPlus>();

		for (int i = 0; i < 3; i++)
		{
			var banana = new GameObject("Banana");
			banana.tag = "Banana";
			banana.transform.position = new Vector3(i - 1, 0.5f, 0);
			banana.transform.localScale = Vector3.one * 0.5f;
			banana.AddComponent<Collider>().isTrigger = true;
			banana.AddComponent<Rigidbody>().isKinematic = true;
			banana.AddComponent<Renderer>();
			banana.AddComponent<BananaGoal>();
		}
		// Escape points at the height of a running monkey's centre.
		for (int i = 0; i < 2; i++)
		{
			var escape = new GameObject("EscapePoint");
			escape.tag = "Escape";
			escape.transform.position = new Vector3(i == 0 ? -15 : 15, 0.75f, 10);
		}
		int[] types = { 0, 2, 1 };
		for (int i = 0; i < types.Length; i++)
		{
			var monkey = new GameObject("Monkey");
			monkey.tag = "Monkey";
			// Places the monkeys at x = -8, 0 and 8, with types 0, 2 and 1.
			monkey.transform.position = new Vector3(i * 8 - 8, 0.5f, 8);
			monkey.AddComponent<Animation>();
			monkey.AddComponent<Rigidbody>();
			monkey.AddComponent<Collider>();
			var body = new GameObject("Body");
			body.AddComponent<Renderer>();
			body.AddComponent<MonkeySquash>();
			body.transform.parent = monkey.transform;
			// While the monkey is inactive, AddComponent skips Awake; SetActive(true) then runs it
			// after monkeyType is set and the Body child is attached.
			monkey.SetActive(false);
			monkey.AddComponent<MonkeyAction>().monkeyType = types[i];
			monkey.SetActive(true);
		}
		var player = new GameObject("Player");
		player.transform.position = new Vector3(0, 2, -8);
		player.AddComponent<MonkPlayerControl>();

		// The level's rules, set before Awake as the scene would have them.
		var rules = new GameObject("Almighty");
		rules.SetActive(false);
		var almighty = rules.AddComponent<Almighty>();
		almighty.gameMode = 0;
		almighty.pooRateMin = 4;
		almighty.pooRateMax = 8;
		rules.SetActive(true);
	}
}
