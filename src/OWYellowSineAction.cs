/*
 * Plays the yellow sine animations: ApplyIn closes, ApplyOut opens, ApplyLevelEnter plays the
 * level clip; the float arguments are ignored.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class OWYellowSineAction : MonoBehaviour
{
	public virtual void Start()
	{
	}

	//******
	public virtual void Update()
	{
	}

	public virtual void ApplyIn(float parameter)
	{
		animation.Play("YellowSineClose");
	}

	public virtual void ApplyOut(float parameter)
	{
		animation.Play("YellowSineOpen");
	}

	public virtual void ApplyLevelEnter(float parameter)
	{
		animation.Play("YellowSineLevel");
	}
}
//class
