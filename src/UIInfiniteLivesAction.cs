using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The infinite-lives HUD: kept across scenes like its InfiniteLivesManager, which shows its
/// canvas after the title screen; shows the minutes and seconds left until HILEnd.
/// </summary>
public class UIInfiniteLivesAction : MonoBehaviour
{
	public Text timeText;
	private GameObject creator;

	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	void Update()
	{
		TimeSpan left = InfiniteLivesManager.HILEnd - DateTime.Now;
		if (left < TimeSpan.Zero) left = TimeSpan.Zero;
		timeText.text = (int)left.TotalMinutes + ":" + left.Seconds.ToString("00");
	}

	public void GetCreator(GameObject GO)
	{
		creator = GO;
	}
}
