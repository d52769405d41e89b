using UnityEngine;
using System;

[Serializable]
public class BoxAction : MonoBehaviour
{
	// Above -1 while the crate is active.
	public int state;
	// Seconds of unscaled time the time warp of a broken crate lasts; a stored Time Warp item
	// lasts the default.
	public const float defaultTimeWarpSeconds = 5f;
	public float timeWarpSeconds = defaultTimeWarpSeconds;

	// A crate broken by damage counts as used for the level's "nocrate" goal, starts a time warp
	// and goes away.
	public virtual void ApplyDamage(Vector4 damage)
	{
		GameManager.crateUsed = true;
		state = -1;
		GameManager.StartTimeWarp(timeWarpSeconds);
		Destroy(gameObject);
	}
}
