using UnityEngine;
using System;

public class GravityBoxScript : MonoBehaviour
{
    private float originalGravityScale;
    private GameObject linkedTrampoline;
    public Rigidbody2D rdb2;


    void Awake(){    
        // Captured before any trampoline changes the scale, so it holds the inspector value.
        originalGravityScale = rdb2.gravityScale;
        // GravityChanger.instance must already exist when this Awake runs.
        GravityChanger.instance.OnGravityChangeTrigger += OnGravityChanged;
        linkedTrampoline = null;
    }

    /// <summary>
    /// Remembers the first linked object; on the next one restores the original gravity scale.
    /// </summary>
    /// <param name="other">Other.</param>
    public void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects named "Trampoline" count here.
        if (other.gameObject.name.CompareTo("Trampoline") == 0)
        {
            // The first qualifying contact is only remembered; the scale is restored from the
            // second one on, until gravity changes again.
            if (linkedTrampoline == null)
            {
                linkedTrampoline = other.gameObject;
            }
            else
            {
                this.rdb2.gravityScale = this.originalGravityScale;
            }
        }
    }

    /// <summary>
    /// On gravity has been changed - clear the linked object.
    /// </summary>
    void OnGravityChanged()
    {
        linkedTrampoline = null;
    }
}
