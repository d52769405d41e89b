using UnityEngine;

public class _ResetButton : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		
	}

	/// <summary>
	/// Any damage reaches this as a reset, reloading the first scene in the build.
	/// </summary>
	public void ApplyDamage(Vector4 damage){
		Application.LoadLevel(0);
	}
}
