using Action = System.Action;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	static Almighty almighty;

	// A level scene with a camera, ground, bananas and an Almighty; extra builds the rest.
	static void Level(int mode, int bananas, Action extra = null, string name = "Level0101")
	{
		Host.Reset();
		Random.InitState(3);
		Host.AddScene(name, () =>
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
			almighty = new GameObject("Almighty").AddComponent<Almighty>();
			almighty.gameMode = mode;
			for (int i = 0; i < bananas; i++)
			{
				var banana = new GameObject("Banana");
				banana.tag = "Banana";
				banana.transform.position = new Vector3(i - 1, 0.5f, 0);
				banana.AddComponent<Collider>().isTrigger = true;
				banana.AddComponent<BananaGoal>();
			}
			extra?.Invoke();
		});
		Application.LoadLevel(name);
	}

	static MonkeyAction Monkey(Vector3 at, int type = 0)
	{
		var monkey = new GameObject("Monkey");
		monkey.tag = "Monkey";
		monkey.transform.position = at;
		monkey.AddComponent<Animation>();
		monkey.AddComponent<Rigidbody>();
		monkey.AddComponent<Collider>();
		var body = new GameObject("Body");
		body.AddComponent<Renderer>();
		body.transform.parent = monkey.transform;
		var m = monkey.AddComponent<MonkeyAction>();
		m.monkeyType = type;
		return m;
	}

	static void Frames(int n) { for (int i = 0; i < n; i++) Host.Frame(); }

	static void NoErrors() { foreach (string l in Host.Log) if (l.StartsWith("Error")) Assert.Fail(l); }

	[Fact]
	public void MatchStartsAfterObjectivesAndCountdown()
	{
		Level(0, 2, () => Monkey(new Vector3(8, 0.5f, 8)));
		Graphic white = GameObject.Find("ScreenWhitePanel").GetComponent<Image>();
		Frames(10);
		Assert.Equal(1f, white.color.a);
		var objectives = Object.FindObjectsOfType<UIObjectivesAction>().Single();
		Assert.StartsWith("Banana", objectives.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
		Assert.Equal("Defend  the  bananas!", objectives.transform.GetChild(0).GetChild(1).GetComponent<Text>().text);
		Frames(100);
		Assert.True(white.color.a < 0.01f);
		Host.MouseDown(Vector3.zero); Host.MouseUp();
		Frames(150);
		Assert.False(GameManager.matchStarted);
		Assert.Single(Object.FindObjectsOfType<UICountDown>());
		Frames(60);
		Assert.True(GameManager.matchStarted);
		Assert.False(GameManager.disableCoconuts);
		Assert.Empty(Object.FindObjectsOfType<UICountDown>());
		NoErrors();
	}
}
