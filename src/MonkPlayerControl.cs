using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;

[Serializable]
public class MonkPlayerControl : MonoBehaviour
{
	public bool fire;
	private float[] fireSpeed;
	public static float fireRecover;
	public static int currentCoconut;
	public int lastCoconut;
	public bool disableCoconut;
	public bool isTitleScreenScene;
	public int givePrize;
	public float humanClickTimer;
	public MonkPlayerControl()
	{
		fireSpeed = new float[]
		{
			0.4f,
			0.125f,
			0.02f,
			0.045f,
			0.1f,
			0.02f,
			0.003f
		};
		givePrize = -1;
	}

	public static int[] currentAmmo = new int[7];

	public virtual void Start()
	{
		Input.simulateMouseWithTouches = true;
	}

	public virtual void PerfectPlayer()
	{
		// Trouve tous les singes
		GameObject[] monkeys = GameObject.FindGameObjectsWithTag("Monkey");
		
		// Cherche un point d'échappement
		GameObject escapePoint = GameObject.FindGameObjectWithTag("Escape");
		if (escapePoint == null)
			escapePoint = Camera.main.gameObject;

		// On prend le singe le plus proche du point d'échappement.
		float tempScore = 99999.9f;
		GameObject bestMonkey = null;
		Vector3 leadOffset = Vector3.zero;

		for (int i = 0; i < monkeys.Length; i++)
		{
			float dist = Vector3.Distance(escapePoint.transform.position, monkeys[i].transform.position);
			MonkeyAction monkeyAction = (MonkeyAction)monkeys[i].GetComponent("MonkeyAction");

			// States 9 and 10 and the spared monkey type are never targeted.
			if (monkeyAction.state != 9 && monkeyAction.state != 10 &&
			    dist < tempScore && 
			    monkeyAction.monkeyType != GameManager.spareThisMonkey)
			{
				tempScore = dist;
				bestMonkey = monkeys[i];
				leadOffset = monkeyAction.myVelocity * 2f; // On vise légèrement devant le mouvement
			}
		}

		// Avec la noix de coco normale, on vise une caisse active
		GameObject[] crates = GameObject.FindGameObjectsWithTag("Crate");
		for (int j = 0; j < crates.Length; j++)
		{
			BoxAction boxAction = (BoxAction)crates[j].GetComponent("BoxAction");
			// With type 0, the last active crate found replaces the monkey as target, with no
			// lead offset since a crate stands still.
			if (currentCoconut == 0 && boxAction.state > -1) 
			{
				 bestMonkey = crates[j];
				 leadOffset = Vector3.zero;
			}
		}

		// Simulation du clic souris sur la cible
		Vector3 aimOffset = new Vector3(0, 0.5f, 0); // Viser un peu plus haut que le corps
		
		if (bestMonkey != null)
		{
			Vector3 targetPos = bestMonkey.transform.position + aimOffset;
			
			// Prédiction de mouvement
			targetPos = targetPos + leadOffset; 

			InputPlus.mousePosition = Camera.main.WorldToScreenPoint(targetPos);
			
			// Cliquer si le cooldown est passé
			if (humanClickTimer > 0.15f)
			{
				InputPlus.PressMouseButton(0);
				humanClickTimer = 0;
			}
		}
		
		humanClickTimer += 1f * Time.unscaledDeltaTime;
		
		if (currentCoconut == 1)
		{
			// Type 1 fires while held, so the timer is kept above the limit and a click is pressed
			// every frame.
			humanClickTimer = 100f;
		}
	}

	public virtual void LateUpdate()
	{
		// Fall back to type 0 once the selected type has no ammo left; this runs before firing so
		// an empty type never shoots.
		if (currentAmmo[currentCoconut] <= 0)
		{
			currentCoconut = 0;
		}

		if (GameManager.perfectPlayerActive)
		{
			PerfectPlayer();
		}

		fire = FireInputControl();
		if (fire == true)
		{
			// Blocage tir UI
			PointerEventData pointerData = new PointerEventData(EventSystem.current);
			pointerData.position = InputPlus.mousePosition;
			List<RaycastResult> resultsList = new List<RaycastResult>();
			EventSystem.current.RaycastAll(pointerData, resultsList);
			
			// Only fire when no UI element is under the pointer, so taps on buttons do not throw
			// coconuts.
			if (resultsList.Count == 0)
			{
				Vector3 spawnEuler = new Vector3();
				spawnEuler.x = UnityEngine.Random.Range(0, 360);
				spawnEuler.y = UnityEngine.Random.Range(0, 360);
				spawnEuler.z = UnityEngine.Random.Range(0, 360);

				RaycastHit hit;
				Vector3 projectileDir;
				
				// Couches ignorées : 9, 13 et 15
				int layerMask = 512 | 8192 | 32768;
				layerMask = ~layerMask; // Inverser le masque : on veut toucher TOUT SAUF ces couches

				Ray ray = Camera.main.ScreenPointToRay(InputPlus.mousePosition);

				if (Physics.Raycast(ray, out hit, 1000f, layerMask))
				{
					// On touche quelque chose (Sol, ennemi, obstacle)
					projectileDir = hit.point - (transform.position + transform.up * 0.4f); // Départ du canon
					projectileDir.Normalize();
					
					// Interaction spéciale avec nuages/soleil/buissons
					if (hit.collider.tag == "Bush")
					{
						hit.collider.gameObject.SendMessage("ApplyTouch", new Vector4(2, 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
					}
					if (hit.collider.tag == "Cloud")
					{
						hit.collider.gameObject.SendMessage("ApplyTouch", new Vector4(1, 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
						// A tap on a cloud or the sun only triggers its touch reaction and throws
						// no coconut this time.
						disableCoconut = true;
					}
					if (hit.collider.tag == "Sun")
					{
						hit.collider.gameObject.SendMessage("ApplyTouch", new Vector4(1, 0f, 0f, 0f), SendMessageOptions.DontRequireReceiver);
						disableCoconut = true;
					}
				}
				else
				{
					// On vise dans le vide (ciel dégagé)
					projectileDir = ray.direction;
					projectileDir.Normalize();
				}

				if (!disableCoconut)
				{
					currentAmmo[currentCoconut]--;
					
					if (currentCoconut == 6)
					{
						// Tir vers le centre du monde
						projectileDir = Vector3.zero - (transform.position + transform.up * 0.4f);
						projectileDir.Normalize();
					}

					bool canShoot = true;
					// Pas de tir de ce type pendant une explosion nucléaire
					if (currentCoconut == 6 && GameManager.isNuking == true)
					{
						canShoot = false;
						// The ammo taken above is given back, so a blocked type 6 shot costs
						// nothing.
						currentAmmo[currentCoconut]++;
					}

					MonkCoconutControl coconut = null;
					if (canShoot)
					{
						GameObject coconutGO = UnityEngine.Object.Instantiate(Resources.Load("CoconutPrefab" + currentCoconut), transform.position + transform.up * 0.4f, Quaternion.Euler(spawnEuler)) as GameObject;
						coconut = (MonkCoconutControl)coconutGO.GetComponent(typeof(MonkCoconutControl));
						coconut.shootDir = projectileDir;
						
						if (isTitleScreenScene == true)
						{
							DdFn.PlayAnySound("FireCoconut0", 0.75f, UnityEngine.Random.Range(0.9f, 1.25f));
						}
					}

					if (canShoot) GameManager.coconutsThrown++;

					if (isTitleScreenScene == true)
					{
						// coconut is null when canShoot is false, so this line relies on type 6
						// not being blocked on the title screen.
						coconut.isTitleScreenScene = true;
					}

					// Triple tir dispersé
					if (currentCoconut == 3)
					{
						Quaternion playerRotation = transform.rotation;
						for (int i = 0; i < 3; i++)
						{
							Transform playerTransform = this.transform;
							// The spread is built by turning this object's own transform, whose
							// rotation is put back after the loop.
							playerTransform.forward = projectileDir;
							
							// Spread (imprécision)
							playerTransform.eulerAngles = new Vector3(
								playerTransform.eulerAngles.x + UnityEngine.Random.Range(-4 / GameManager.coconutSpeedMultiply, 4 / GameManager.coconutSpeedMultiply),
								playerTransform.eulerAngles.y,
								playerTransform.eulerAngles.z);
							playerTransform.eulerAngles = new Vector3(
								playerTransform.eulerAngles.x,
								playerTransform.eulerAngles.y + UnityEngine.Random.Range(-4 / GameManager.coconutSpeedMultiply, 4 / GameManager.coconutSpeedMultiply),
								playerTransform.eulerAngles.z);
								
							GameObject coconutGO = UnityEngine.Object.Instantiate(Resources.Load("CoconutPrefab" + currentCoconut), transform.position + transform.up * 0.4f, Quaternion.Euler(spawnEuler)) as GameObject;
							GameManager.coconutsThrown++;
							coconut = (MonkCoconutControl)coconutGO.GetComponent(typeof(MonkCoconutControl));
							coconut.shootDir = playerTransform.forward;
						}
						transform.rotation = playerRotation;
					}

					if (currentCoconut == 5)
					{
						// Type 5 shots are taken back out of the thrown count.
						GameManager.coconutsThrown--;
					}
				}
				// Reset after every fire attempt so a cloud or sun tap, or DisableCoconut, blocks
				// a single shot only.
				disableCoconut = false;
			}
		}
	}

	public virtual bool FireInputControl()
	{
		bool fired = false;
		// Firing needs fireRecover at or below zero; a shot resets it to 1, so the table entry for
		// the current type sets the rate of fire.
		if (!GameManager.disableCoconuts && fireRecover <= 0f)
		{
			if (currentCoconut != 1 && InputPlus.GetMouseButtonDown(0))
			{
				fireRecover = 1f;
				fired = true;
			}
			// Hold to fire
			if (currentCoconut == 1 && InputPlus.GetMouseButton(0))
			{
				fireRecover = 1f;
				fired = true;
			}
		}
		float recoverScale = 1;
		if (isTitleScreenScene == true) recoverScale = 0.075f;
		// fireRecover drops by fireSpeed * 100 * recoverScale per second; with type 0 at 0.4, 1.0 recovers
		// in 1 / 40 s, and on the title screen (recoverScale 0.075) in 1 / 3 s.
		fireRecover -= fireSpeed[currentCoconut] * (100 * recoverScale) * Time.deltaTime;
		return fired;
	}

	public virtual void DisableCoconut()
	{
		disableCoconut = true;
	}
}
