using UnityEngine;

[System.Serializable]
public class MatUVOffset : MonoBehaviour
{
	public float speedX;
	public float speedY = -0.25f;
	public Material theMat;

	// Use this for initialization
	public void  Start (){
		// Renderer.material gives an instance, so only this object scrolls.
		theMat = (GetComponent(typeof(Renderer)) as Renderer).material;
	}

	// Update is called once per frame
	public void  Update (){
		// Modulo 1 keeps offsets small, avoiding float precision loss as Time.time grows.
		theMat.SetTextureOffset ("_MainTex", new Vector2(Time.time * speedX % 1, Time.time * speedY % 1));
	}

	/// <summary>
	/// Called by SendMessage after the material is swapped, so scrolling follows the new instance.
	/// </summary>
	public void  UpdateMat (){
		theMat = (GetComponent(typeof(Renderer)) as Renderer).material;
	}
}
