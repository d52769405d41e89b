/*
 * Shakes the camera around a fixed rest rotation. Other code sets the static shaking: x is the
 * remaining duration (it decays by 1 per second, clamped to 0–1), and y is the amplitude (it
 * decays by 0.3 per second, clamped to 0–0.4).
 */
using UnityEngine;

[System.Serializable]
public class MonkCamControl : MonoBehaviour
{
	private Vector3 targetRot;
	public static Vector2 shaking;

	// Use this for initialization
	public void  Start () {
		targetRot = transform.localEulerAngles;
	}

	// Update is called once per frame
	public void  Update (){
		// Resetting to the stored rotation every frame keeps the shake offsets from building up.
		transform.localEulerAngles = targetRot;
		shaking.x -= 1*Time.deltaTime;
		shaking.y -= 0.3f*Time.deltaTime;
		shaking.x = Mathf.Clamp(shaking.x, 0, 1);
		shaking.y = Mathf.Clamp(shaking.y, 0, 0.4f);
		if (shaking.x > 0) {
			// Perlin noise centred on 0 and scaled by 4 * y gives about ±0.8 degrees at the
			// maximum y of 0.4.
			float noiseX = (Mathf.PerlinNoise(Time.time*15,0) - 0.5f)*4*shaking.y;
			float noiseY = (Mathf.PerlinNoise(1,Time.time*15) - 0.5f)*4*shaking.y;
			Vector3 shakenAngles = transform.localEulerAngles;
			shakenAngles.x = transform.localEulerAngles.x + noiseX*Mathf.Min(1, shaking.x);
			transform.localEulerAngles = shakenAngles;
			shakenAngles = transform.localEulerAngles;
			shakenAngles.y = transform.localEulerAngles.y + noiseY*Mathf.Min(1, shaking.x);
			transform.localEulerAngles = shakenAngles;
		}
	}
}
