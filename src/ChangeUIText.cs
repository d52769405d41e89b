/*
 * Sets a Text component's string on request, and through ChangeGoldness tints the attached
 * QGradient's vertex2 colour and grows the object.
 */
using UnityEngine;
using UnityEngine.UI ;


[System.Serializable]
public class ChangeUIText : MonoBehaviour 
{
	public Text textGO ;
	
	QGradient gradScript ;

	// Use this for initialization
	public virtual void Start () 
	{
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
	}

	public virtual void ChangeText (string newText)
	{
		textGO.text = newText ;
	}

	public virtual void ChangeGoldness (Vector4 param)
	{
		gradScript = gameObject.GetComponent(typeof(QGradient)) as QGradient;
		// param.x of 0 gives the pale blue end and 4 or more the full gold end (Color.Lerp
		// clamps); scale compounds, so param.x 4 doubles it on every call.
		gradScript.vertex2 = Color.Lerp(new Color(0.6f, 0.85f, 1, 1), new Color(1, 0.85f, 0, 1), param.x/4);
		transform.localScale = transform.localScale * (param.x * 0.25f + 1);
	}
}
