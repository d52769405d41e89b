using UnityEngine;
using System;

/// <summary>
/// Runs an ad for the ad prize and hands the result to WatermarkAction.AdRewards on the object
/// tagged Watermark: 1 watched, 2 skipped, 3 failed.
/// </summary>
[Serializable]
public class UAManager : MonoBehaviour
{
	public void DDRunAd () {
		AdNetwork.Show(AdCallBack);
	}

	void AdCallBack (AdResult result) {
		int adResult = 3;
		if (result == AdResult.Finished) adResult = 1;
		if (result == AdResult.Skipped) adResult = 2;
		GameObject.FindGameObjectWithTag("Watermark").SendMessage("AdRewards", adResult);
	}
}
