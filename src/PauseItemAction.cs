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
	[NonSerialized]
	public static bool noTouchie;
	[NonSerialized]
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
