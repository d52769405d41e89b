/*
 * Manages a bunch that holds banana children: it destroys itself once empty, and reacts to being
 * parented or unparented by a carrier. Its methods unparent the bunch and message every Transform
 * under it, itself included, which gets ApplyBounce, BananaLost or a new tag.
 */
using UnityEngine;

public class BananaParent : MonoBehaviour {
   public bool isStolen;

   void Start () {
      float randomRot = Random.Range(0f, 360f);
   }

   void Update () {
      if(transform.childCount <= 0) Destroy(gameObject);
      
      // Being parented to something marks the group as stolen and adds red rays once; unparenting
      // a stolen group loses its remaining bananas and destroys it.
      if(transform.parent != null && !isStolen) {
         isStolen = true;
         GameObject redRaysGO = Instantiate(Resources.Load("RaysRed"), transform.position, transform.rotation) as GameObject;
         redRaysGO.transform.parent = transform;
         Vector3 temp = redRaysGO.transform.localPosition;
         temp.y = 0.24f;
         redRaysGO.transform.localPosition = temp;
      }
      
      if(transform.parent == null && isStolen == true){
         // Value 0 selects the peel explosion in each banana's BananaLost.
         BroadcastMessage("BananaLost", 0, SendMessageOptions.DontRequireReceiver);
         Destroy(gameObject);
      }
   }

   public void DeParent () {
      transform.parent = null;
      // Power 0 frees each banana and enables its physics without adding velocity.
      foreach (Transform child in gameObject.GetComponentsInChildren(typeof(Transform))) {
         child.gameObject.SendMessage("ApplyBounce", 0f, SendMessageOptions.DontRequireReceiver);
      }
   }

   public void LoseAllChildren () {
      transform.parent = null;
      foreach (Transform child in gameObject.GetComponentsInChildren(typeof(Transform))) {
         // Every child is unparented before being told it is lost, so the bunch is left childless
         // and its own Update destroys it.
         child.transform.parent = null;
         child.gameObject.SendMessage("BananaLost", 0, SendMessageOptions.DontRequireReceiver);
      }
   }

   public void SetStolenAllChildren () {
      transform.parent = null;
      foreach (Transform child in gameObject.GetComponentsInChildren(typeof(Transform))) {
         // The bunch itself is retagged too, because GetComponentsInChildren includes its own
         // Transform.
         child.gameObject.tag = "SpiderStolenBanana";
      }
   }
}
