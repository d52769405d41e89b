using UnityEngine;

/// <summary>
/// The buttons of the Plus offer and of the restore dialogue. Buying or restoring asks the app
/// store; a bought answer sets the Plus flag, tells the watermark (JustBoughtMPP) and closes the
/// notice and this window.
/// </summary>
[System.Serializable]
public class ProductAction : MonoBehaviour {

	private GameObject creator;

	public void GetCreator (GameObject GO) {
		creator = GO;
	}

	public void PressedBuy () {
		DdFn.PlayAnySound("UIButtonPress", 0.7f, 1f);
		AppStore.Buy(ProductCallBack);
	}

	public void PressedRestore () {
		DdFn.PlayAnySound("UIButtonPress", 0.7f, 1f);
		AppStore.Restore(ProductCallBack);
	}

	public void PressedExit () {
		DdFn.PlayAnySound("UIButtonPress", 0.7f, 1f);
		Close();
	}

	// Not bought leaves the windows open.
	void ProductCallBack (bool bought) {
		if (bought) {
			PlayerPrefs.SetInt("GotMonkeyPopPlus", 1);
			GameObject.FindGameObjectWithTag("Watermark").SendMessage("JustBoughtMPP");
			Close();
		}
	}

	void Close () {
		Destroy(creator);
		Destroy(gameObject);
	}
}
