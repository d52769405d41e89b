using UnityEngine;
using System;

[Serializable]
public class BoxAction : MonoBehaviour
{
	// Above -1 while the crate is active.
	public int state;

	// A crate broken by damage counts as used for the level's "nocrate" goal and goes away.
	public virtual void ApplyDamage(Vector4 damage)
	{
		GameManager.crateUsed = true;
		state = -1;
		Destroy(gameObject);
	}
}
