using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelActorTests
{
	static GameObject Obj(string name, Vector3 pos, string tag = "Untagged", params System.Type[] types)
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.transform.position = pos;
		foreach (var t in types) go.AddComponent(t);
		return go;
	}

	static void Run(float seconds, float dt = 0.02f)
	{
		for (float t = 0; t < seconds; t += dt) Host.Frame(dt);
	}

	static void Level()
	{
		Host.Reset();
		var cam = Obj("Main Camera", new Vector3(0, 12, -14), "MainCamera", typeof(Camera), typeof(MonkCamControl));
		cam.transform.LookAt(Vector3.zero);
		GameManager.matchStarted = false;
		GameManager.matchScore = 0;
	}

	[Fact]
	public void CosmonkeyWaitsDormantThenFliesAroundAndLeaves()
	{
		Level();
		GameManager.monkeyCount = 0; GameManager.monkeysTotal = 0; GameManager.spareThisMonkey = -1;
		var cos = Obj("Cosmonkey", Vector3.zero, "Monkey", typeof(Animation), typeof(Rigidbody), typeof(CosmonkeyAction));
		cos.rigidbody.isKinematic = true;
		Run(1);
		Assert.True(cos.activeSelf);
		Assert.Equal(-1, cos.GetComponent<CosmonkeyAction>().state);
		Assert.Equal(20f, cos.transform.position.y);
		GameManager.matchStarted = true;
		Run(5);
		Assert.Equal(0, cos.GetComponent<CosmonkeyAction>().state);
		Assert.InRange(cos.transform.position.y, 0f, 5f);
		Assert.Equal(1, GameManager.monkeyCount);
		Run(6.5f);
		Assert.True(cos == null);
		Assert.Equal(0, GameManager.monkeyCount);
		Assert.Equal(1, GameManager.monkeysTotal);
		Assert.Equal(0, GameManager.matchScore);
	}

	[Fact]
	public void HitCosmonkeyFallsAndScoresButTheSparedOneIsNotCounted()
	{
		foreach (int spare in new[] { -1, 6 })
		{
			Level();
			GameManager.matchStarted = true;
			GameManager.monkeysTotal = 0; GameManager.monkeysDefeated = 0; GameManager.spareThisMonkey = spare;
			var cos = Obj("Cosmonkey", Vector3.zero, "Monkey", typeof(Animation), typeof(Rigidbody), typeof(CosmonkeyAction));
			cos.rigidbody.isKinematic = true;
			Run(1);
			cos.SendMessage("ApplyDamage", new Vector4(1, 0, 0, 0));
			Host.Frame();
			Assert.False(cos.rigidbody.isKinematic);
			Run(3);
			Assert.True(cos == null);
			Assert.Equal(10000, GameManager.matchScore);
			Assert.Equal(1, GameManager.monkeysDefeated);
			Assert.Equal(spare == 6 ? 0 : 1, GameManager.monkeysTotal);
			Assert.Equal("+10000", GameObject.Find("RisingTextPrefab(Clone)").transform.Find("Canvas/Text").GetComponent<Text>().text);
		}
	}
}
