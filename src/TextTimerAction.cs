/*
 * Writes the match timer, rounded up to whole seconds, to the attached UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TextTimerAction : MonoBehaviour {
	
	UnityEngine.UI.Text texty;
	
	public virtual void Start() {
		texty = GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text;
	}
	
	public virtual void Update() {
		// Adding 0.499 makes 3.2 show as 4 while 3.0 stays 3.
		texty.text = ""+Mathf.RoundToInt(GameManager.matchTimer+0.499f);
		
		if(GameManager.matchTimer <= 10.5f){
			texty.color = new Color(1, 0.15f, 0.15f, 1f);
		}
	}
}
