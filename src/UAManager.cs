using UnityEngine;
using System;

[Serializable]
public class UAManager : MonoBehaviour
{
	public void DDRunAd () {
	}
}
