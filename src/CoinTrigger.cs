using UnityEngine;

public class CoinTrigger : MonoBehaviour
{
    SpriteRenderer sp;
    /// <summary>
    /// Each coin is worth 1.
    /// </summary>
    uint price = 1;

    /// <summary>
    /// Load sprite component.
    /// </summary>
    void Awake()
    {
        sp = GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Trigger enter.
    /// </summary>
    /// <param name="collider">Collider.</param>
    void OnTriggerEnter2D(Collider2D collider)
    {
        // The disabled sprite marks the coin as taken, so it counts only once.
        if (collider.CompareTag("Player") && sp.enabled)
        {
            ScoreCounter.instance.CollectCoin(price);
            sp.enabled = false;
        }
    }
}
