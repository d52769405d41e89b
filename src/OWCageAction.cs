using System;
using UnityEngine;

[Serializable]
public class OWCageAction : MonoBehaviour
{
	private int state;

	public virtual void Start()
	{
		// Starts flat in y, and state 0 grows it to full height in about 1/3 s.
		transform.localScale = new Vector3(1f, 0f, 1f);
	}

	public virtual void Update()
	{
		if (state == 0)
		{
			float y = transform.localScale.y + 3f * Time.deltaTime;
			Vector3 localScale = transform.localScale;
			localScale.y = y;
			transform.localScale = localScale;
			// Clamped so the growth stops at 1 and never overshoots.
			float y3 = Mathf.Clamp(transform.localScale.y, 0f, 1f);
			Vector3 localScale3 = transform.localScale;
			localScale3.y = y3;
			transform.localScale = localScale3;
		}
		// Shrinks and sinks by 1 unit per second, then destroys itself once the scale hits 0,
		// about 1/3 s from full size.
		if (state == 3)
		{
			float y5 = transform.localScale.y - 3f * Time.deltaTime;
			Vector3 localScale5 = transform.localScale;
			localScale5.y = y5;
			transform.localScale = localScale5;
			float y7 = Mathf.Clamp(transform.localScale.y, 0f, 1f);
			Vector3 localScale7 = transform.localScale;
			localScale7.y = y7;
			transform.localScale = localScale7;
			float y9 = transform.position.y - 1 * Time.deltaTime;
			Vector3 position = transform.position;
			position.y = y9;
			transform.position = position;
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
