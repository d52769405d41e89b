/*
 * Flashes a material colour property: every blinkIncrement seconds the fade jumps to 1, then falls
 * linearly to 0 over blinkDuration, scaling blinkColor. A random starting timer keeps instances
 * out of step.
 */
using UnityEngine;

public class BlinkMatColor : MonoBehaviour {
	public string colorName;
	public Color blinkColor;
	public float blinkDuration = 0.2f;
	public float blinkIncrement = 1.0f;

	private float blinkTimer;
	private float blinkFade;

	void Start() {
		blinkTimer = Random.Range(0, blinkIncrement);
	}

	void Update () {
		renderer.material.SetColor(colorName, blinkColor * blinkFade);
		blinkFade -= 1 /blinkDuration * Time.deltaTime ;
		blinkFade = Mathf.Max(blinkFade, 0);

		blinkTimer = blinkTimer + 1 * Time.deltaTime;	
		if (blinkTimer > blinkIncrement) {
			blinkFade = 1;
			blinkTimer = 0;
		}
	}
}
