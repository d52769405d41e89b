/*
 * Shows the world and level numbers, parsed from the first two characters of the ID and the two
 * after them, plus the saved banana tally. A level recording zero bananas shows just 0.
 */
using UnityEngine;

[System.Serializable]
public class UICurLevelText : MonoBehaviour 
{
	public int curLevelID;
	
	void Start () 
	{

	}
	
	void Update () 
	{

	}
	
	
	public virtual void UpdateText(string levelID)
	{
		string endNum = ""+PlayerPrefs.GetInt("BananasTaken"+levelID)+"/"+PlayerPrefs.GetInt("AllBananasInLevel"+levelID);
		if(PlayerPrefs.GetInt("AllBananasInLevel"+levelID) == 0){endNum = "0";}
		((UnityEngine.UI.Text)gameObject.GetComponent(typeof(UnityEngine.UI.Text))).text = "World - "+int.Parse(levelID.Substring(0,2))+"\n Level - "+int.Parse(levelID.Substring(2,2))+"\n      -  "+endNum;
	}
}
