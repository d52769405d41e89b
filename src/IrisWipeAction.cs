using UnityEngine;

public class IrisWipeAction : MonoBehaviour
{
 	void Awake()
 	{
  	// Stay directly in front of camera in the place of Iris
  		transform.position = Camera.main.transform.position + Camera.main.transform.forward * -1;
  		transform.forward = -1 * Camera.main.transform.forward;

  	// Start animation
  		animation.Play("IrisWipe");
 	}

 void Start()
 {

 }

 //Stay at the same place that camera faces
 void LateUpdate()
 {
  // Repeated after all Update moves so the wipe follows the camera each frame.
  transform.position = Camera.main.transform.position + Camera.main.transform.forward * -1;
  transform.forward = -1 * Camera.main.transform.forward;
 }
}
