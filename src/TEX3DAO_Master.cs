/*
 * Holds an inspector-set 3D texture and cast distance; no logic runs.
 */
using UnityEngine;


[System.Serializable]
public class TEX3DAO_Master : MonoBehaviour {
	
	int timer;
	public float castDist = 1;
	public Texture3D tex3D;
	
	public virtual void Start(){ }
}
