// Stand-in for the ad network's SDK: there is no network here, so every ad fails to load.
using System;

public enum AdResult { Finished, Skipped, Failed }

public static class AdNetwork
{
	// Shows a rewarded ad and reports how it ended; without a network it never loads.
	public static void Show (Action<AdResult> resultCallback) {
		resultCallback(AdResult.Failed);
	}
}
