/*
 * Its Start and Update are both empty, so the component does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class EnableInSeconds : MonoBehaviour
{

    public virtual void Start() {
    }
    
    public virtual void Update() {
    }
}
