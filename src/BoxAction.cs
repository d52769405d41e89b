using UnityEngine;
using System;

[Serializable]
public class BoxAction : MonoBehaviour
{
	// Above -1 while the crate is active.
	public int state;
}
