/*
 * Writes a given high score under a heading into the Text on the same object.
 */
using UnityEngine;

[System.Serializable]
public class UIHighScoreText : MonoBehaviour 
{
	public int curLevelID;

	
	void Start () 
	{

	}
	
	void Update () 
	{

	}
	
	public virtual void UpdateText(int hs)
	{
		((UnityEngine.UI.Text)gameObject.GetComponent(typeof(UnityEngine.UI.Text))).text = "High Score : \n"+hs;
	}
}
