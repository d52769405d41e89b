using UnityEngine;

public class ddTestAnimPlay : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		// Plays RunA 25% faster than authored.
		animation["RunA"].speed = 1.25f;
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
}
