using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TimerNubAction : MonoBehaviour
{
	Graphic graphicy;
	
	void Start()
	{
		graphicy = (Graphic)this.gameObject.GetComponent(typeof(Graphic));
	}
	
	void Update()
	{
		// One full turn per unit of matchTimer, negated so the nub moves in the opposite direction.
		float tempAngle = -GameManager.matchTimer*(2*Mathf.PI);
		float yPos = -(Mathf.Cos(tempAngle)*55);

		graphicy.rectTransform.anchoredPosition = new Vector2(graphicy.rectTransform.anchoredPosition.x,yPos);
		// Circle of radius 55 whose centre is shifted 32 units left.
		float xPos = -(Mathf.Sin(tempAngle)*55)-32;

		graphicy.rectTransform.anchoredPosition = new Vector2(xPos,graphicy.rectTransform.anchoredPosition.y);
	}
}
