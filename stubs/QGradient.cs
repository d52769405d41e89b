// Stand-in for QGradient, a UI gradient effect from outside the game: it holds the gradient's corner colours.
using System;
using UnityEngine;

[Serializable]
public class QGradient : MonoBehaviour
{
	public Color vertex1 = new Color(1f, 1f, 1f, 1f);
	public Color vertex2 = new Color(1f, 1f, 1f, 1f);
}
