/*
 * Keeps a static list of seven item slots, taken by index from the children of the first
 * grandchild, and broadcasts messages to every slot from static helpers. The object persists
 * across scenes. Awake marks saved slots 3 to 6 with 99 when GotMonkeyPopPlus is 0. When
 * GotMonkeyPopPlus is 1, Start turns any leftover 99 into -1 before refreshing each slot's sprite.
 */
using UnityEngine;

[System.Serializable]
public class UIItemListAction : MonoBehaviour {
	
	/// <summary>
	/// Filled in Start. The static helpers use whatever it holds, so they depend on Start having
	/// run.
	/// </summary>
	public static GameObject[] GOList = new GameObject[7];
	
	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
		
		// Awake runs before Start, so the 99 markers are saved before any slot updates its sprite.
		if(PlayerPrefs.GetInt("GotMonkeyPopPlus") == 0)
		{
			PlayerPrefs.SetInt("ItemID3",99);
			PlayerPrefs.SetInt("ItemAmount3",0);
			PlayerPrefs.SetInt("ItemID4",99);
			PlayerPrefs.SetInt("ItemAmount4",0);
			PlayerPrefs.SetInt("ItemID5",99);
			PlayerPrefs.SetInt("ItemAmount5",0);
			PlayerPrefs.SetInt("ItemID6",99);
			PlayerPrefs.SetInt("ItemAmount6",0);
		}
	}
	
	void Start()
	{
		GOList[0] = transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
		GOList[1] = transform.GetChild(0).GetChild(0).GetChild(1).gameObject;
		GOList[2] = transform.GetChild(0).GetChild(0).GetChild(2).gameObject;
		GOList[3] = transform.GetChild(0).GetChild(0).GetChild(3).gameObject;
		GOList[4] = transform.GetChild(0).GetChild(0).GetChild(4).gameObject;
		GOList[5] = transform.GetChild(0).GetChild(0).GetChild(5).gameObject;
		GOList[6] = transform.GetChild(0).GetChild(0).GetChild(6).gameObject;
		
		if(PlayerPrefs.GetInt("GotMonkeyPopPlus") == 1)
		{
			RemoveLockedPrizes();
		}
		
		ForceUpdateSprites();
	}
	
	void Update()
	{
		
	}
	
	public static void ForceExit()
	{
		for(int i = 0; i < GOList.Length; i++)
		{
			GOList[i].SendMessage("ForceOut");
		}
		
	}
	
	public static void ForceEnter()
	{
		for(int i = 0; i < GOList.Length; i++)
		{
			GOList[i].SendMessage("ForceIn");
		}
		
	}
	
	public static void LockItems()
	{
		for(int i = 0; i < GOList.Length; i++)
		{
			GOList[i].SendMessage("NoTouchie");
		}
	}
	public static void UnlockItems()
	{
		for(int i = 0; i < GOList.Length; i++)
		{
			GOList[i].SendMessage("YesTouchie");
		}
	}
	
	public static void ForceUpdateSprites()
	{
		for(int i = 0; i < GOList.Length; i++)
		{
			GOList[i].SendMessage("UpdateItems");
		}
	}
	
	public virtual void RemoveLockedPrizes()
	{
		if(PlayerPrefs.GetInt("ItemID3") == 99)
		{PlayerPrefs.SetInt("ItemID3",-1);}
		if(PlayerPrefs.GetInt("ItemID4") == 99)
		{PlayerPrefs.SetInt("ItemID4",-1);}
		if(PlayerPrefs.GetInt("ItemID5") == 99)
		{PlayerPrefs.SetInt("ItemID5",-1);}
		if(PlayerPrefs.GetInt("ItemID6") == 99)
		{PlayerPrefs.SetInt("ItemID6",-1);}
		ForceUpdateSprites();
	}
}
