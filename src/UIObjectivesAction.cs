/*
 * Builds and runs the objective banner shown before a match. Start writes the header and
 * description from GameManager's mode, timer and monkey settings and starts the intro. Update then
 * moves through states 0 to 2: it spawns the spared-monkey prefab once the intro ends, waits for a
 * click, plays the outro while shrinking that prefab, and finally notifies creator and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIObjectivesAction : MonoBehaviour {

	public GameObject creator;
	float timer;
	Text textyA;
	Text textyB;
	int state;
	GameObject goGo;
	bool soundPlayedA;
	bool soundPlayedB;
	// Use this for initialization
	public virtual void  Start () {
		
		textyA = transform.GetChild(0).GetChild(0).gameObject.GetComponent(typeof(Text)) as Text;
		textyB = transform.GetChild(0).GetChild(1).gameObject.GetComponent(typeof(Text)) as Text;
		
		//Gimmicks
		if(GameManager.gameMode == 0)
		{
            //Make a random number and select one of the texts
            // The upper bound of the int overload is exclusive, so this yields 0 to 3 and case 4
            // is never reached.
            int blockerIndex = Random.Range(0, 4);

            switch (blockerIndex)
            {
                case 0:
                    textyA.text = "Banana";
                    textyA.text += " Blocker!";
                    break;
                case 1:
                    textyA.text = "Banana";
                    textyA.text += " Bulwark!";
                    break;
                case 2:
                    textyA.text = "Banana";
                    textyA.text += " Blockade!";
                    break;
                case 3:
                    textyA.text = "Banana";
                    textyA.text += " Barricade!";
                    break;
                case 4:
                    Debug.Log("ERROR, IS INCLUSIVE OR RANDOM RANGE OR WHATEVER");
                    break;
                default:
                    break;
            }





            // A timed banana match reads "Defend  the  bananas  until  time  runs  out!", with the
            // double spaces kept.
            textyB.text = "Defend  the  bananas";
            if(GameManager.isTimed == true){
				textyB.text += "  until  time  runs  out";
			}
			textyB.text += "!";
		}
		
		//All the others
		if(GameManager.gameMode == 1)
		{
            textyA.text = "Holey Monkeys!";
		}
		if(GameManager.gameMode == 2)
		{
            textyA.text = "Primate Punishment!";
        }
		
		//Gimmicks
		if(GameManager.gameMode == 1 || GameManager.gameMode == 2)
		{
			// With a target of 20 and a 60-second timer this gives "Defeat  20  monkeys  in  60
			// seconds!".
			textyB.text = "Defeat  " + GameManager.monkeyDefeatTarget + "  monkeys";
				if(GameManager.isTimed == true){
					textyB.text += "  in  " + GameManager.matchTimer + "  seconds";
				}
			textyB.text += "!";
		}
		
		//On clock
		if(GameManager.isTimed == true)
		{
			textyA.text += " (On The Clock)";
		}
		
		//Spare this monkey
		if(GameManager.spareThisMonkey != -1){
			textyB.text += "\nBut  DON'T  hit:                     !";
		}
		
		if(GameManager.metalMonkeyMode == true){
			textyB.text += "\nMetal  Monkey  Mode!";
		}
		
		
		
		
		
		animation.Play("UIObjectiveIn");
		// Starting at -0.5 holds the intro for half a second of clip time before its first frame.
		animation["UIObjectiveIn"].time = -0.5f;
		
		
		
	}
	
	// Update is called once per frame
	public virtual void  Update () {
	
		if(state == 0){
			if(!animation.IsPlaying("UIObjectiveIn")){
				if(GameManager.spareThisMonkey > -1){
					// An index of 3 loads the resource "NoKillMonk3". goGo then keeps its third
					// child, so the scaling below acts on that child and the destroy acts on the
					// spawned root.
					goGo = Instantiate(Resources.Load("NoKillMonk" + GameManager.spareThisMonkey),Vector3.zero,Quaternion.identity) as GameObject;
					goGo = goGo.transform.GetChild(2).gameObject;
				}
				
				state = 1;
				timer = 0;
			}
			// Each flag limits its sound to one play as the intro passes 10% and 61% of its
			// length.
			if(animation["UIObjectiveIn"].normalizedTime >= 0.1f && !soundPlayedA){
				soundPlayedA = true;
				DdFn.PlayAnySound("ObjectiveHeaderIn",0.55f,1.0f);
			}
			
			if(animation["UIObjectiveIn"].normalizedTime >= 0.61f && !soundPlayedB){
				soundPlayedB = true;
				DdFn.PlayAnySound("ObjectiveStop",0.55f,1.0f);
			}
		}
		
		if(state == 1){
			if(Input.GetMouseButtonDown(0) == true){
				animation.Play("UIObjectiveOut");
				timer = 0;
				state = 2;
			}
		}
		
		if(state == 2){
			if(goGo){
		Vector3 goScale = goGo.transform.localScale;
		// Scale falls from 3.54 as the outro runs and is clamped to 1.1–3.55. At normalizedTime
		// 0.5 it is 1.77; at 0.8 it is 0.708, which is clamped to 1.1.
		goScale.x = (1.0f - animation["UIObjectiveOut"].normalizedTime)*3.54f;
		goScale.x = Mathf.Clamp(goScale.x,1.1f,3.55f);
		goScale.y = goScale.x;
		goScale.z = goScale.x;
		goGo.transform.localScale = goScale;
			}
		
            // soundPlayedA is still true after the intro, so clearing it here plays the exit sound
            // once.
            if (animation["UIObjectiveOut"].normalizedTime >= 0.1f && soundPlayedA == true)
            {
                soundPlayedA = false;
                DdFn.PlayAnySound("ObjectiveExit", 0.55f, 1.0f);
            }

			if(!animation.IsPlaying("UIObjectiveOut")){
				if(goGo){
				Destroy(goGo.transform.parent.gameObject);
				}
				
				// timer was reset at the click, so this waits one second of real time after the
				// outro stops, even when timeScale is 0.
				timer += 1*Time.unscaledDeltaTime;
				if(timer>1){
					creator.SendMessage("IncrementState");
					Destroy(this.gameObject);
				}
			}
		
		}
		
	}

    public virtual void GetCreator(GameObject GO)
    {
        creator = GO;
    }



}
