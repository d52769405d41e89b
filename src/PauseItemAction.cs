using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One item slot of UIItemListAction: shows the slot's stored item and amount, slides in and out
/// with the list, and takes touches or not. The slot number is its place in UIItemListAction.GOList;
/// the icon is the slot's Image and the amount the Text below it.
/// </summary>
[Serializable]
public class PauseItemAction : MonoBehaviour
{
	public static bool noTouchie;
	public static bool trashMode;

	public void UpdateItems () {
		int slot = Array.IndexOf(UIItemListAction.GOList, gameObject);
		int id = PlayerPrefs.GetInt("ItemID" + slot);
		int amount = PlayerPrefs.GetInt("ItemAmount" + slot);
		Image itemImage = GetComponent<Image>();
		Text amountText = GetComponentInChildren<Text>();
		// -1 is an empty slot; 99 is a slot locked without the upgrade and loads its ItemIcon99.
		if (id == -1) itemImage.sprite = (Sprite) Resources.Load("BlankIcon", typeof(Sprite));
		if (id >= 0 && id < 20) itemImage.sprite = (Sprite) Resources.Load("CoconutIcon" + id, typeof(Sprite));
		if (id >= 20) itemImage.sprite = (Sprite) Resources.Load("ItemIcon" + id, typeof(Sprite));
		amountText.text = "";
		if (id != -1 && amount > 0) amountText.text = "x" + amount;
	}

	// The slot's Button. In trash mode the slot's item makes room for the announced prize; in a
	// started match a coconut item (1-6) becomes the current coconut with its amount as ammo and
	// the Time Warp item (20) starts a time warp. Boots, locked and empty slots do nothing.
	public void PressMe () {
		int slot = Array.IndexOf(UIItemListAction.GOList, gameObject);
		int id = PlayerPrefs.GetInt("ItemID" + slot);
		if (noTouchie || id == 99) return;
		if (trashMode) {
			PlayerPrefs.SetInt("ItemID" + slot, UIPrizeAnnounceAction.thisItemID);
			PlayerPrefs.SetInt("ItemAmount" + slot, UIPrizeAnnounceAction.thisItemAmount);
			UIItemListAction.ForceUpdateSprites();
			((UIPrizeAnnounceAction) FindObjectOfType(typeof(UIPrizeAnnounceAction))).PressTrashey();
			return;
		}
		if (!GameManager.matchStarted || id < 1 || (id > 6 && id != 20)) return;
		if (id == 20) GameManager.StartTimeWarp(BoxAction.defaultTimeWarpSeconds);
		else {
			MonkPlayerControl.currentCoconut = id;
			MonkPlayerControl.currentAmmo[id] += PlayerPrefs.GetInt("ItemAmount" + slot);
		}
		PlayerPrefs.SetInt("ItemID" + slot, -1);
		PlayerPrefs.SetInt("ItemAmount" + slot, 0);
		UIItemListAction.ForceUpdateSprites();
	}

	public void ForceIn () {
		animation.Play("PauseItemIn");
	}

	public void ForceOut () {
		animation.Play("PauseItemOut");
	}

	public void NoTouchie () {
		GetComponent<Button>().enabled = false;
	}

	public void YesTouchie () {
		GetComponent<Button>().enabled = true;
	}
}
