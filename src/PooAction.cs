using UnityEngine;

// On the poo prefabs: a monkey that runs into the poo is stuck in it for a while.
[System.Serializable]
public class PooAction : MonoBehaviour
{
	public virtual void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Monkey") other.gameObject.SendMessage("StickInPoo", 0.5f, SendMessageOptions.DontRequireReceiver);
	}
}
