using UnityEngine;

[System.Serializable]
public class MatUVOffsetSelect : MonoBehaviour
{
	public float speedX = 1;
	public float speedY = 1;
	public Material theMat;
	/// <summary>
	/// When true, it keeps scrolling during timeScale pauses.
	/// </summary>
	public bool timeProof;

	// Use this for initialization
	public void  Start (){
	}

	// Update is called once per frame
	public void  Update (){
		if (timeProof) {
			// theMat is a shared asset set in the inspector, so every user of that material
			// scrolls together.
			theMat.mainTextureOffset = new Vector2(Time.unscaledTime * speedX % 1, Time.unscaledTime * speedY % 1);
		}
		else {
			theMat.mainTextureOffset = new Vector2(Time.time * speedX % 1, Time.time * speedY % 1);
		}
	}
}
