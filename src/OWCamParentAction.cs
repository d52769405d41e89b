/*
 * Eases this object toward the OWPlayer object with SmoothDamp (0.3 s smoothing), or, after
 * StopFollowingPlayer, toward the player's position at that moment, held fixed.
 */
using System;
using UnityEngine;

[Serializable]
public class OWCamParentAction : MonoBehaviour
{
	private GameObject playerGO;

	private Vector3 vel = Vector3.zero;

	private int state;

	private Vector3 otherFollowPos;

	public virtual void Start()
	{
		playerGO = GameObject.Find("OWPlayer");
	}

	public virtual void Update()
	{
		if (state == 0 && playerGO != null)
		{
			transform.position = Vector3.SmoothDamp(transform.position, playerGO.transform.position, ref vel, 0.3f);
		}
		if (state == 1)
		{
			transform.position = Vector3.SmoothDamp(transform.position, otherFollowPos, ref vel, 0.3f);
		}
	}

	public virtual void StopFollowingPlayer()
	{
		// Needs the OWPlayer object found in Start.
		otherFollowPos = playerGO.transform.position;
		state = 1;
	}
}
