/*
 * Grows the cage's height from 0 to full in about a third of a second, then, once CageOut is
 * called, shrinks it back at the same rate while sinking it 1 unit per second, destroying it at
 * zero height.
 */
using System;
using UnityEngine;

[Serializable]
public class OWCageAction : MonoBehaviour
{
	private int state;

	public virtual void Start()
	{
		transform.localScale = new Vector3(1f, 0f, 1f);
	}

	public virtual void Update()
	{
		if (state == 0)
		{
			Vector3 localScale = transform.localScale;
			localScale.y = transform.localScale.y + 3f * Time.deltaTime;
			transform.localScale = localScale;
			localScale = transform.localScale;
			localScale.y = Mathf.Clamp(transform.localScale.y, 0f, 1f);
			transform.localScale = localScale;
		}
		if (state == 3)
		{
			Vector3 localScale = transform.localScale;
			localScale.y = transform.localScale.y - 3f * Time.deltaTime;
			transform.localScale = localScale;
			localScale = transform.localScale;
			localScale.y = Mathf.Clamp(transform.localScale.y, 0f, 1f);
			transform.localScale = localScale;
			Vector3 position = transform.position;
			position.y = transform.position.y - 1 * Time.deltaTime;
			transform.position = position;
			// The clamp just above stops y at exactly 0, so this check is reached rather than
			// skipped past.
			if (transform.localScale.y <= 0f)
			{
				Destroy(gameObject);
			}
		}
	}

	public virtual void CageOut()
	{
		state = 3;
	}
}
