/*
 * Runs one banana's life in play: it counts itself in at start, follows a thief while tagged
 * "StolenBanana", bounces free when the thief goes, respawns if it falls, and adds an end-of-match
 * bonus once. BananaFollow starts a theft by setting the tag, target and a fixed start position.
 * Update then slerps the banana from that start toward a point above the target. When the target
 * becomes null, through Detach, destruction or the monkey reaching state 10, Update retags the
 * banana "Banana" and calls ApplyBounce. Following or bouncing sets gotTouched, which halves the
 * bonus. BananaLost lowers the counters, spawns an explosion and destroys the banana.
 */
using UnityEngine;

public class BananaGoal : MonoBehaviour {
   /// <summary>
   /// Object the stolen banana is pulled toward; null means there is no thief.
   /// </summary>
   private GameObject target;
   /// <summary>
   /// Position recorded in BananaFollow and used as the fixed start of the slerp.
   /// </summary>
   private Vector3 tempPos;
   /// <summary>
   /// Slerp progress, which grows by 3 per second while following; Vector3.Slerp clamps it to 1, so
   /// after about a third of a second the banana sits on the target point.
   /// </summary>
   private float lerpFactor;
   /// <summary>
   /// Red rays instance parented to the banana while it is stolen; it is destroyed once the tag is
   /// back to "Banana".
   /// </summary>
   private GameObject redRaysGO;
   
   //Animation Variables
   private Vector3 bunchOrigin;
   private Vector3 lerpStart;
   private Vector3 lerpPos;
   private float lerpFac;
   private Vector3 bounceDir;
   private float state; //Current animation state
   private Vector3 tempPosA;
   private Vector3 tempPosB;
   
   private MonkeyAction monkScript;
   
   //Shadow Stuff;
   private bool isShadow;
   
   /// <summary>
   /// Set once the banana is followed or bounced; it decides a 250 instead of a 500 bonus.
   /// </summary>
   private bool gotTouched;
   /// <summary>
   /// Guard so the end-of-match bonus is added only once per banana.
   /// </summary>
   private bool addedScore;
   
   void Start () {
      if (transform.parent != null)
         bunchOrigin = transform.parent.position;
      collider.enabled = true;
      GameManager.bananaCount ++;
   }

   void Update () {
      //"Lerp attraction"
      if (tag == "StolenBanana") {
         gotTouched = true;
         // A thief whose MonkeyAction state is 10 lets go, which drops the banana into the bounce
         // below in the same frame.
         if (monkScript != null && monkScript.state == 10) target = null;
            
         if (target == null) {
            tag = "Banana";
            ApplyBounce(1);
         }
         else {
            // Kinematic, so the physics engine does not fight the direct position writes that
            // follow.
            DisablePhysics();
            transform.position = target.transform.position;
            transform.position = transform.position + new Vector3(0, 0.5f * target.transform.localScale.x, 0);
            Vector3 temp = transform.position + new Vector3(0, 0.5f * target.transform.localScale.x, 0);
            transform.position = Vector3.Slerp(tempPos, temp, lerpFactor);
            lerpFactor += 3 * Time.deltaTime;
         }
         
         // Created lazily, so one rays instance exists per theft.
         if (redRaysGO == null) {
            redRaysGO = Instantiate(Resources.Load("RaysRed"), transform.position, transform.rotation) as GameObject;
            redRaysGO.transform.parent = transform;
         }
      }
      if (tag == "Banana" && redRaysGO != null) {
         Destroy(redRaysGO);
      }
      
      // A banana that falls below y -10 is put back at (0,5,0) with a rays effect and a fresh
      // bounce.
      if(transform.position.y < -10) {
         transform.position = new Vector3(0, 5, 0);
         Instantiate(Resources.Load("Rays"), transform.position, transform.rotation);
         ApplyBounce(1);
      }

      // Only on a won match; addedScore stops the bonus repeating every frame afterward.
      if(GameManager.matchEnded == true && !GameManager.matchLost && !addedScore) {     
         // An untouched banana is worth 500 and shows goldness 4; the two branches exclude each
         // other.
         if(!gotTouched){
            GameObject popupGO = (GameObject)Instantiate(Resources.Load("RisingTextPrefab"), transform.position + Vector3.up * 0.5f, Quaternion.identity);
            Transform popupTransform = popupGO.transform.Find("Canvas/Text");
            popupTransform.gameObject.SendMessage("ChangeText", "+500", SendMessageOptions.DontRequireReceiver);
            popupTransform.gameObject.SendMessage("ChangeGoldness", new Vector4(4, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
            GameManager.matchScore += 500;
         }
         if(gotTouched==true){
            GameObject popupGO = (GameObject)Instantiate(Resources.Load("RisingTextPrefab"), transform.position + Vector3.up * 0.5f, Quaternion.identity);
            Transform popupTransform = popupGO.transform.Find("Canvas/Text");
            popupTransform.gameObject.SendMessage("ChangeText", "+250", SendMessageOptions.DontRequireReceiver);
            popupTransform.gameObject.SendMessage("ChangeGoldness", new Vector4(1, 0, 0, 0), SendMessageOptions.DontRequireReceiver);
            GameManager.matchScore += 250;
         }

         addedScore = true;
      }
   }
   
   public void Detach () {
      target = null;
   }
   
   /// <summary>
   /// Unparents the banana from its bunch with a random rotation, enables physics and sets random
   /// velocities: y is 2 to 3 times power, x and z are -1 to 1 times power, and each angular axis
   /// is -20 to 20 times power. With power 0, as BananaParent.DeParent sends, all of these become
   /// zero but the banana still falls free.
   /// </summary>
   public void ApplyBounce (float power) {
      
      if (transform.parent != null) {
         transform.rotation = Random.rotation;
         transform.parent = null;
      }
      rigidbody.isKinematic = false;
      
      float randomness = Random.Range(2f, 3f) * power;
      // rigidbody.velocity returns a Vector3 copy, so each component is read, changed and written
      // back.
      Vector3 velocity = rigidbody.velocity;
      velocity.y = randomness;
      rigidbody.velocity = velocity;
      
      randomness = Random.Range(-1f, 1f) * power;
      velocity = rigidbody.velocity;
      velocity.x = randomness;
      rigidbody.velocity = velocity;
      
      randomness = Random.Range(-1f, 1f) * power;
      velocity = rigidbody.velocity;
      velocity.z = randomness;
      rigidbody.velocity = velocity;
      
      randomness = Random.Range(-20f, 20f) * power;
      Vector3 angularVelocity = rigidbody.angularVelocity;
      angularVelocity.x = randomness;
      rigidbody.angularVelocity = angularVelocity;
      
      randomness = Random.Range(-20f, 20f) * power;
      angularVelocity = rigidbody.angularVelocity;
      angularVelocity.y = randomness;
      rigidbody.angularVelocity = angularVelocity;
      
      randomness = Random.Range(-20f, 20f) * power;
      angularVelocity = rigidbody.angularVelocity;
      angularVelocity.z = randomness;
      rigidbody.angularVelocity = angularVelocity;
      
      // A bounce counts as touched, which lowers the end-of-match bonus.
      gotTouched = true;
      state = 2;
   }
   
   /// <summary>
   /// lostType 0 spawns a peel explosion and 1 a banana explosion; any other value only lowers the
   /// counters and destroys the banana. Shadow bananas don't lower yellowBananaCount.
   /// </summary>
   public void BananaLost (int lostType) {
      GameManager.bananaCount --;
      if(!isShadow)GameManager.yellowBananaCount --;
     
      MonkCamControl.shaking= new Vector2(.75f,1);
      GameObject explosion;
      if (lostType == 0) {
         explosion = Instantiate(Resources.Load("PeelExplodePrefab"), transform.position, transform.rotation) as GameObject;
         // A shadow banana's explosion children get the inverted banana material so the debris
         // matches.
         if(isShadow == true) explosion.transform.GetChild(2).gameObject.renderer.material = (Material)Resources.Load("BananaMatInv", typeof(Material));
      }
      if (lostType == 1) {
         explosion = Instantiate(Resources.Load("BananaExplodePrefab"), transform.position, transform.rotation) as GameObject;
         if(isShadow == true){ explosion.transform.GetChild(0).gameObject.renderer.material = (Material)Resources.Load("BananaMatInv", typeof(Material));
         explosion.transform.GetChild(1).gameObject.renderer.material = (Material)Resources.Load("BananaMatInv", typeof(Material));
         explosion.transform.GetChild(2).gameObject.renderer.material = (Material)Resources.Load("BananaMatInv", typeof(Material));}
      }
      Destroy(gameObject);
   }
   
   public void DisablePhysics () {
      rigidbody.isKinematic = true;
   }
   
   public void BananaFollow (GameObject GO) {
      gotTouched = true;
      transform.parent = null;
      tag = "StolenBanana";
      target = GO;
      tempPos = transform.position;
      // This stays null if GO has no MonkeyAction; Update checks for null before reading state.
      monkScript = (MonkeyAction)GO.GetComponent(typeof(MonkeyAction));
   }
   
   public void ApplyShadow (float parameter) {
      // Marks the banana as shadow, which exempts it from yellowBananaCount and recolours its
      // explosion in BananaLost.
      this.renderer.material = (Material)Resources.Load("BananaMatInv", typeof(Material));
      isShadow = true;
   }
}
