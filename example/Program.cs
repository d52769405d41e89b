using System;
using UnityEngine;

// The start: plays the engine's part for one level, built in code, and prints what happens.
public static class Program
{
	public static void Main()
	{
		Host.Reset();
		UnityEngine.Random.InitState(1);
		Host.AddScene("Level0101", BuildLevel);
		Application.LoadLevel("Level0101");
		for (int i = 0; i < 200; i++) Host.Frame();
		Console.WriteLine("Level " + Application.loadedLevelName + " ran 200 frames; monkeys " + GameManager.monkeyCount + ", bananas " + GameManager.bananaCount);
	}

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
		new GameObject("Almighty").AddComponent<Almighty>().gameMode = 0;

		for (int i = 0; i < 3; i++)
		{
			var banana = new GameObject("Banana");
			banana.tag = "Banana";
			banana.transform.position = new Vector3(i - 1, 0.5f, 0);
			banana.AddComponent<Collider>().isTrigger = true;
			banana.AddComponent<BananaGoal>();
		}
		for (int i = 0; i < 2; i++)
		{
			var escape = new GameObject("EscapePoint");
			escape.tag = "Escape";
			escape.transform.position = new Vector3(i == 0 ? -15 : 15, 0, 10);
		}
		for (int i = 0; i < 2; i++)
		{
			var monkey = new GameObject("Monkey");
			monkey.tag = "Monkey";
			monkey.transform.position = new Vector3(i == 0 ? -8 : 8, 0.5f, 8);
			monkey.AddComponent<Animation>();
			monkey.AddComponent<Rigidbody>();
			monkey.AddComponent<Collider>();
			var body = new GameObject("Body");
			body.AddComponent<Renderer>();
			body.transform.parent = monkey.transform;
			monkey.AddComponent<MonkeyAction>();
		}
		var player = new GameObject("Player");
		player.transform.position = new Vector3(0, 2, -8);
		player.AddComponent<MonkPlayerControl>();
	}
}
