using UnityEngine;
using System;

[Serializable]
public class LevelScreenCapGetter : MonoBehaviour
{
	public void UpdateSprite () {
	}
}
