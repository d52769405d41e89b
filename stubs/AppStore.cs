// Stand-in for the app store's purchase service: it answers "not bought" unless a test's own call sets it.
using System;

public static class AppStore
{
	static bool bought;

	// Only a test calls this; nothing in the game or the engine stand-in does.
	public static void SetBought (bool answer) {
		bought = answer;
	}

	public static void Buy (Action<bool> callback) {
		callback(bought);
	}

	public static void Restore (Action<bool> callback) {
		callback(bought);
	}
}
