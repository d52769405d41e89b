using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The picture of the level chosen in the level enter dialogue, on this Image.
/// </summary>
[Serializable]
public class LevelScreenCapGetter : MonoBehaviour
{
	public void UpdateSprite () {
		string levelIDString = GameObject.Find("ButtonParent").GetComponent<UILevelEnterAction>().levelIDString;
		GetComponent<Image>().sprite = Resources.Load("LevelScreenCap" + levelIDString, typeof(Sprite)) as Sprite;
	}
}
