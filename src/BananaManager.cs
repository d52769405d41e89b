/*
 * Snapshots every object tagged "Banana" at Awake into the static bananaList, with a parallel
 * isStealable array set to true at the same indices.
 */
using UnityEngine;
 
public class BananaManager : MonoBehaviour {
   public static GameObject[] bananaList;
   public static bool[] isStealable;
   
   void Awake () {
      bananaList = GameObject.FindGameObjectsWithTag("Banana");
      isStealable = new bool[bananaList.Length];
      for (var i = 0; i < bananaList.Length; i++) {
         isStealable[i] = true;
      }
   }
   
   void Update () {

   }
}
