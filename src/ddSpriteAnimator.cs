using UnityEngine;

/// <summary>
/// Steps the material offset through a grid of sprite sheet tiles, reading left to right from the
/// top row.
/// </summary>
public class ddSpriteAnimator : MonoBehaviour
{
	public int uvAnimationTileX = 5; //Here you can place the number of columns of your sheet
	public int uvAnimationTileY = 5; //Here you can place the number of rows of your sheet
	public float framesPerSecond = 30.0f; //Here you can set the speed of the animation
	public bool doesLoop = true;
	private float startTime;

	public void Start()
	{

		//You need to specify the scale of your texture in shader.
		//You can change total number of frames in your animation by adjusting the texture scale ;)
		GetComponent<Renderer>().material.SetTextureScale ("_MainTex", new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY));
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", new Vector2 (0.0f, 0.8f));
		startTime = Time.time;
	}
	
	public void Update()
	{
		//Calculate index
		float index = (Time.time - startTime) * framesPerSecond;

		// Truncating keeps each frame in place for 1/framesPerSecond seconds.
		index = (int) index;

		// repeat when exhausting all frames
		index = index % (uvAnimationTileX * uvAnimationTileY);


		// Size of every tile
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		// split into horizontal and vertical index
		var uIndex = index % uvAnimationTileX;
		var vIndex = (int)(index / uvAnimationTileX );


		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2(uIndex*size.x, 1.0f-size.y-vIndex*size.y);

		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);

		int totalFrames = uvAnimationTileX * uvAnimationTileY - 1;

		// Without looping, the object is destroyed on reaching the last tile, 24 for a 5 by 5
		// sheet, counted before the wrap so a frame step past it is not missed.
		if ((int)((Time.time - startTime) * framesPerSecond) >= totalFrames && doesLoop == false) Object.Destroy(this.gameObject);

	}
}
