using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Like ddSpriteAnimator but drives a shared material set in theMat and advances by frame time
/// instead of clock time.
/// </summary>
public class ddSpriteAnimatorUI : MonoBehaviour
{

	public int uvAnimationTileX = 5; //Here you can place the number of columns of your sheet
	public int uvAnimationTileY = 5; //Here you can place the number of rows of your sheet
	public float framesPerSecond = 30.0f; //Here you can set the speed of the animation
	public bool doesLoop = true;
	private float startTime;
	public Material theMat;

	public float frames;

	public float findex;

	public void Start() {

		//You need to specify the scale of your texture in shader.
		//You can change total number of frames in your animation by adjusting the texture scale ;)
		theMat.SetTextureScale ("_MainTex", new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY));
		theMat.SetTextureOffset ("_MainTex", new Vector2 (0.0f, 0.8f));
		startTime = Time.time;

		findex = Time.time - startTime;
	}
	
	public void Update() {

		findex += 1*Time.deltaTime* framesPerSecond ;

		// Wraps at 24 whatever the grid size, so only sheets of 25 tiles play every frame; without
		// looping it runs on to the end below.
		if (findex > 24 && doesLoop) findex= 0;
		//Calculate index
		int index = (int) findex;

		// repeat when exhausting all frames
		index = index % (uvAnimationTileX * uvAnimationTileY);


		// Size of every tile
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		// split into horizontal and vertical index
		var uIndex = index % uvAnimationTileX;
		var vIndex = index / uvAnimationTileX;


		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		Vector2 offset = new Vector2(uIndex*size.x, 1.0f-size.y-vIndex*size.y);

		theMat.SetTextureOffset ("_MainTex", offset);

		int totalFrames = uvAnimationTileX * uvAnimationTileY - 1;

		// Compared with the unrounded findex, so without looping the object is destroyed once it
		// reaches 24.
		if (findex >= totalFrames && doesLoop == false) Object.Destroy(this.gameObject);

	}
}
