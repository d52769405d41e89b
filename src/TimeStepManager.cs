/*
 * Twice per real second, scales the physics step with Time.timeScale, clamped to 0.005 to 0.02
 * seconds.
 */
using UnityEngine;

[System.Serializable]
public class TimeStepManager : MonoBehaviour
{
	public bool wasTimeScaleChanged;
	float counter;
	
	void Start () 
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () 
	{
		counter += 1 * Time.unscaledDeltaTime;
		if(counter > 0.5f)
		{
			Time.fixedDeltaTime = Mathf.Clamp(0.02f * Time.timeScale, 0.005f, 0.02f);
			counter = 0;
		}
	}
}
