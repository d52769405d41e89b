/*
 * Combines real and simulated mouse input: PressMouseButton sets a per-button flag that the Get
 * methods OR with Input, Update clears those flags each frame, and mousePosition follows the
 * cursor unless overrideMousePos converts to true.
 */
using UnityEngine;

public class InputPlus : MonoBehaviour
{
 public static Vector3 mousePosition;
 public static object overrideMousePos;
 public static bool[] getMouseButton = new bool[3];

 void Awake()
 {
  DontDestroyOnLoad(transform.gameObject);
 }

 void Update()
 {
  // Simulated presses last only until this next runs, so they must be repeated each frame to be
  // held.
  getMouseButton[0] = false;
  getMouseButton[1] = false;
  getMouseButton[2] = false;

  if (!Boo.Lang.Runtime.RuntimeServices.ToBool(overrideMousePos))
  {
   mousePosition = Input.mousePosition;
  }
 }

 public static void PressMouseButton(int theIndex)
 {
  getMouseButton[theIndex] = true;
 }

 public static bool GetMouseButton(int theIndex)
 {
  bool theBool = false;
  if (Input.GetMouseButton(theIndex)) theBool = true;
  if (getMouseButton[theIndex]) theBool = true;

  return theBool;
 }

 public static bool GetMouseButtonDown(int theIndex)
 {
  bool theBool = false;
  if (Input.GetMouseButtonDown(theIndex)) theBool = true;
  if (getMouseButton[theIndex]) theBool = true;

  return theBool;
 }
}
