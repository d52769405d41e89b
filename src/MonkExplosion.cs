/*
 * Blast effect that, on spawn, turns toward the camera, shakes it and damages everything within 2
 * units after a short random sound delay. The isFriendly flag, set by whoever spawns it, decides
 * whether crates take damage and how bananas react.
 */
using System;
using UnityEngine;

[Serializable]
public class MonkExplosion : MonoBehaviour
{
	public bool isFriendly;
	private bool didHitAThing;
	private bool isCocoExplosion;

	public virtual void Awake()
	{
		Invoke("ExplosionSound", UnityEngine.Random.Range(0f, 0.1f));
		transform.localScale = new Vector3(2f, 2f, 2f);
	}

	public virtual void Start()
	{
		transform.LookAt(Camera.main.transform);
		transform.Rotate(20f, 0f, 0f);
		MonkCamControl.shaking = MonkCamControl.shaking + new Vector2(0.5f, 2f);
		// After the tilt the blast moves half a unit back along its forward axis, away from the
		// camera.
		transform.position = transform.position - transform.forward * 0.5f;
		Collider[] col = UnityEngine.Physics.OverlapSphere(transform.position, 2f);
		for (int i = 0; i < col.Length; i++)
		{
			didHitAThing = false;
			string colTag = col[i].tag;
			if (colTag != "Terrain" && colTag != "CatcherPlant" && colTag != "Untagged" && colTag != "Bush" && colTag != "Banana" && colTag != "StolenBanana")
			{
				didHitAThing = true;
			}
			// Crates take damage only from friendly blasts.
			if (colTag != "Crate")
			{
				col[i].gameObject.SendMessage("ApplyDamage", new Vector4(5f, 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
			}
			if (colTag == "Crate" && isFriendly == true)
			{
				col[i].gameObject.SendMessage("ApplyDamage", new Vector4(5f, 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
			}
			if (colTag == "Banana" && !isFriendly)
			{
				float randy = UnityEngine.Random.Range(0f, 1f);
				// For unfriendly blasts a banana bounces with 75% chance and is also lost with 25%
				// chance, since the second range lies inside the first.
				if (randy < 0.75f)
				{
					col[i].SendMessage("ApplyBounce", 2);
				}
				if (randy < 0.25f)
				{
					col[i].SendMessage("BananaLost", 1, SendMessageOptions.DontRequireReceiver);
				}
			}
			if (colTag == "Banana" && isFriendly == true)
			{
				col[i].SendMessage("ApplyBounce", 2);
			}
		}
	}

	public virtual void ChangeScale(Vector3 sizer)
	{
		transform.localScale = sizer;
	}

	public virtual void ExplosionSound()
	{
		DdFn.PlayAnySound("CocoExplosion", UnityEngine.Random.Range(0.7f, 1f), UnityEngine.Random.Range(0.8f, 1.3f));
	}
}
