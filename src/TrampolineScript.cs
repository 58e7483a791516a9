using UnityEngine;
using System.Collections.Generic;

public class TrampolineScript : MonoBehaviour {
    float gravityScale = 0.67f;

    public float KickoffForce;
    public bool isTwoSide;
    public float KickoffForceSecondSide;

    List<GameObject> bouncedObjects;
    Rigidbody2D otherRdb2;

    /// <summary>
    /// Prepares the bounced objects list and subscribes to gravity changes.
    /// </summary>
    void Awake () {
        bouncedObjects = new List<GameObject>();
        // GravityChanger.instance must exist before this Awake.
        GravityChanger.instance.OnGravityChangeTrigger += OnGravityChanged;
    }

    /// <summary>
    /// On gravity has been changed - clear bounced objects list.
    /// </summary>
    void OnGravityChanged() {
        bouncedObjects.Clear();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {        
        // Each object bounces once per gravity state; the list clears when gravity changes.
        if (!bouncedObjects.Contains(other.gameObject))
        {
            bouncedObjects.Add(other.gameObject);
            otherRdb2 = other.gameObject.GetComponent<Rigidbody2D>();
            // is there is no force - skip
            if (other.gameObject.CompareTag("Player") && Mathf.Abs(otherRdb2.velocity.y) < 0.0001)
            {
                return;
            }
            // Non-player objects have no Rigidbody2D check; one without it would throw here.
            otherRdb2.gravityScale = gravityScale;
            // On two-sided trampolines the player gets the second-side force; other objects always
            // get KickoffForce.
            float force = isTwoSide && (other.gameObject.CompareTag("Player")) ? KickoffForceSecondSide : KickoffForce;
            // The kick is always against gravity and zeroes horizontal speed.
            otherRdb2.velocity = new Vector2(0f, force * Mathf.Sign(Physics2D.gravity.y) * -1);
        }
    }
}
