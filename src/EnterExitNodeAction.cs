using UnityEngine;
using System;

/// <summary>
/// A node named OWLevelExit (tag LevelExit) at the edge of a world's map. The exit opens once its
/// dependee level is beaten, and the next world once enough bananas are taken; the entry node leads
/// back to the previous world.
/// </summary>
[Serializable]
public class EnterExitNodeAction : MonoBehaviour
{
	public bool isExit;
	public bool isEndOfGame;

	[Tooltip("Which level, once beaten, opens this exit?")]
	public GameObject dependee;

	private int scaleState;
	private float scaleLerpFactor;
	private float jigglePow;

	public virtual void Start () {
		if (isExit && dependee != null) {
			int world = PlayerPrefs.GetInt("CurrentWorld");
			if (PlayerPrefs.GetInt("LevelBeaten" + dependee.name.Substring(dependee.name.Length-4, 4)) == 1) {
				PlayerPrefs.SetInt("ExitNodeUnlocked" + world, 1);
			}
			// The same count OWPlayerAction's locked world notice asks for.
			int bananasInWorld = (int)GameManager.worldBananasNeeded[world];
			int bananasNeeded = (int)((world*100*(bananasInWorld*0.01f))+0.001f);
			if (PlayerPrefs.GetInt("ExitNodeUnlocked" + world) == 1 && PlayerPrefs.GetInt("AllBananasTaken") >= bananasNeeded) {
				PlayerPrefs.SetInt("WorldUnlocked" + (world+1), 1);
			}
		}
	}

	public virtual void Update () {
		if (scaleState == 1) {
			float modifiedSinFinal = DdFn.JiggleLerp(0.5f,1.5f,1, scaleLerpFactor, 2f, 0.25f*jigglePow);
			Vector3 jiggleScale = transform.localScale;
			jiggleScale.z = modifiedSinFinal;
			jiggleScale.x = 1/jiggleScale.z;
			jiggleScale.y = jiggleScale.x;
			transform.localScale = jiggleScale;
			scaleLerpFactor += 5*Time.deltaTime;
			if (scaleLerpFactor > 10) {
				transform.localScale = new Vector3(1,1,1);
				scaleState = 0;
			}
		}
	}

	public virtual void ApplyJiggle (float strength) {
		if (scaleState != 1) {
			scaleState = 1;
			jigglePow = strength;
			scaleLerpFactor = 1;
		}
	}
}
