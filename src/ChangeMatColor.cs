using UnityEngine;

/// <summary>
/// Fades a named material color from start to end, with colorSpeed in full fades per second.
/// </summary>
[System.Serializable]
public class ChangeMatColor : MonoBehaviour 
{
	public string colorName ;
	public Color colorStart ;
	public bool startColorSameAsMaterial ;
	public Vector4 startColorBoost = new Vector4(1, 1, 1, 1) ;
	public Color colorEnd ;
	public float colorSpeed ;
	
	float colorDelta ;
	
	Color currentColor ;

	// Use this for initialization
	public virtual void Start () 
	{
		if(startColorSameAsMaterial == true)
		colorStart = GetComponent<Renderer>().material.GetColor(colorName) ;
		
		// The boost multiplies each channel, so (2,2,2,1) doubles the RGB and keeps the alpha.
		colorStart = Vector4.Scale(colorStart, startColorBoost);
		
		currentColor = colorStart ;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		GetComponent<Renderer>().material.SetColor(colorName, currentColor) ;
		
		//move through delta based on speed
		colorDelta += colorSpeed * Time.deltaTime ;
		//Update current pos
		currentColor = Color.Lerp(colorStart, colorEnd, colorDelta) ;
	}
}
