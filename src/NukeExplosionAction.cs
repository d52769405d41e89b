/*
 * Runs a nuke that shakes the camera, flags GameManager.isNuking and sends 100 damage to every
 * Monkey-tagged object every 0.5 s. After nukeDuration it plays Collapse, clears the flag, sinks
 * with growing speed for 2 s and destroys itself, which also ends the repeating kill calls.
 */
using System;
using UnityEngine;

[Serializable]
public class NukeExplosionAction : MonoBehaviour
{
	public float nukeDuration = 4f;

	private float temp;

	private int state;

	private float accel;

	public virtual void Start()
	{
		transform.position = Vector3.zero;
		GameManager.isNuking = true;
		Vector3 position = transform.position;
		position.y = Mathf.Min(transform.position.y, 0f);
		transform.position = position;
		MonkCamControl.shaking = new Vector2(5f, 0.65f);
		InvokeRepeating("KillAllMonkeys", 0f, 0.5f);
		gameObject.animation.Play("Nuke");
	}

	public virtual void Update()
	{
		if (state == 0)
		{
			temp += 1 * Time.deltaTime;
			if (temp > nukeDuration)
			{
				temp = 0f;
				state = 1;
				DdFn.PlayAnySound("NukonutEnd", 1f, 1f);
				gameObject.animation.Play("Collapse");
				gameObject.animation["Collapse"].speed = 1.5f;
				GameManager.isNuking = false;
			}
		}
		if (state == 1)
		{
			temp += 1 * Time.deltaTime;
			Vector3 position = transform.position;
			// accel grows by 0.3 per second, so the fall speed 4*accel rises by about 1.2 units/s
			// each second.
			position.y = transform.position.y - 4 * accel * Time.deltaTime;
			transform.position = position;
			accel += 0.3f * Time.deltaTime;
			if (temp > 2f)
			{
				GameManager.isNuking = false;
				Destroy(gameObject);
			}
		}
	}

	public virtual void KillAllMonkeys()
	{
		GameObject[] monkeys = GameObject.FindGameObjectsWithTag("Monkey");
		if (monkeys.Length > 0)
		{
			for (int i = 0; i < monkeys.Length; i++)
			{
				monkeys[i].SendMessage("ApplyDamage", new Vector4(100f, 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
