using UnityEngine;
using System;

[Serializable]
public class EnterExitNodeAction : MonoBehaviour
{
	public bool isExit;
	public bool isEndOfGame;
}
