using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notice window: shows the text it is sent by SetText and closes on the next tap.
/// </summary>
[System.Serializable]
public class GenericNoticeUIAction : MonoBehaviour
{
	public Text noticeText;

	public void  Update (){
		if (Input.GetMouseButtonDown(0)) {
			Destroy(gameObject);
		}
	}

	public void  SetText (string s){
		noticeText.text = s;
	}
}
