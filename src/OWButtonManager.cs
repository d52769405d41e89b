/*
 * Empty component; Start and Update do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class OWButtonManager : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}
}
