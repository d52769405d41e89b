using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the unlimited-lives bonus alive across scenes; the end time lives in PlayerPrefs under
/// "HILEnd" as a DateTime.ToBinary string, and "HILActive" is 1 while it runs.
/// </summary>
public class InfiniteLivesManager : MonoBehaviour
{
	private float timer;
	public static DateTime HILEnd;
	public static GameObject myCreated;
	private bool passedTitleScreen;

	void Start()
	{
		//Sets this object as something that cannot be destoryed
		DontDestroyOnLoad(transform.gameObject);

		//If is on, means playerPrefs have a variable active
		if (PlayerPrefs.GetInt("HILActive") == 1)
		{
			//so, instatiate the HUD Object and myCreated is a variable that hold de GameObject
			myCreated = Instantiate(Resources.Load("UIInfiniteLives"), Vector3.zero, Quaternion.identity) as GameObject;
			// The HUD object is told which manager made it, so it can reach back to this object.
			myCreated.SendMessage("GetCreator", this.gameObject);
		}

		//If HILEnd is not in playerPrefs
		if (PlayerPrefs.GetString("HILEnd") == "")
		{
			//Cathing the now time, converting to a long (using inbuild binary format) so that can save to playerprefs
			PlayerPrefs.SetString("HILEnd", DateTime.Now.ToBinary().ToString());
		}
		//Runs update that updates current date & time to a local variable
		UpdateHILEnd();

		//Turns HUD off
		if (myCreated != null)
			((Canvas)myCreated.transform.GetChild(0).GetComponent(typeof(Canvas))).enabled = false;
	}

	void Update()
	{
		timer += 1 * Time.unscaledDeltaTime;
		// Expiry and the title-screen check run about twice a second, on unscaled time so a paused
		// game still counts down.
		if (timer > 0.5f)
		{
			// Once now is past the end time the bonus is switched off and its HUD removed.
			if (PlayerPrefs.GetInt("HILActive") == 1 && DateTime.Compare(DateTime.Now, HILEnd) > 0)
			{
				PlayerPrefs.SetInt("HILActive", 0);
				Destroy(myCreated);
			}

			if (!passedTitleScreen)
			{
				// The HUD stays hidden on the title screen and is shown on the first other level,
				// once only.
				if (Application.loadedLevelName != "TitleScreen")
				{
					if (myCreated != null)
					{
						((Canvas)myCreated.transform.GetChild(0).GetComponent(typeof(Canvas))).enabled = true;
						passedTitleScreen = true;
					}
				}
			}

			timer = 0;
		}
	}

	//Updates local variable to a DateTime variable made from playerprefs
	public static void UpdateHILEnd()
	{
		string bin = PlayerPrefs.GetString("HILEnd");
		// Throws if the stored string is not a valid long.
		HILEnd = DateTime.FromBinary(Convert.ToInt64(bin));
	}

	//Set's the end point of the infinit lives from current date
	public static void SetHILFromNow(object minits)
	{
		bool startedNow = false;

		//if the HIL are not active
		if (PlayerPrefs.GetInt("HILActive") == 0)
		{
			// Starting fresh counts from now, e.g. 30 minutes at 12:00 gives 12:30.
			DateTime addTime = DateTime.Now.AddMinutes(Convert.ToDouble(minits));
			PlayerPrefs.SetString("HILEnd", addTime.ToBinary().ToString());
			HILEnd = addTime;
			if (myCreated == null)
				myCreated = Instantiate(Resources.Load("UIInfiniteLives"), Vector3.zero, Quaternion.identity) as GameObject;

			PlayerPrefs.SetInt("HILActive", 1);
			// Stops the extend branch below from also adding the minutes on the same call.
			startedNow = true;
		}
		//If they are already active, the minutes are added to the current end point
		if (!startedNow && PlayerPrefs.GetInt("HILActive") == 1)
		{
			// While active, minutes stack on the existing end, e.g. 12:30 plus 15 gives 12:45.
			DateTime addTime = HILEnd.AddMinutes(Convert.ToDouble(minits));
			PlayerPrefs.SetString("HILEnd", addTime.ToBinary().ToString());
			HILEnd = addTime;
		}
	}

	public static void EndHIL()
	{
		// Only the in-memory end time moves; the saved "HILEnd" keeps its old value.
		HILEnd = DateTime.Now.AddSeconds(3.0);
	}
}
