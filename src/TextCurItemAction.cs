/*
 * Caches the attached UI Text at start; the per-frame hook leaves that text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TextCurItemAction : MonoBehaviour {

	UnityEngine.UI.Text texty;

	public virtual void Start() {
		texty = GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text;
	}

	public virtual void Update() {
	}
}
