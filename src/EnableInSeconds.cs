using System;
using UnityEngine;

[Serializable]
public class EnableInSeconds : MonoBehaviour
{
    public EnableInSeconds()
    {
    }

    /// <summary>
    /// Start and Update are empty, so this component has no effect.
    /// </summary>
    public virtual void Start() {
    }
    
    public virtual void Update() {
    }
}
