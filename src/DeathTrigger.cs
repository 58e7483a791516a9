using UnityEngine;

/// <summary>
/// Components for death.
/// </summary>
public class DeathTrigger : MonoBehaviour
{
    /// <summary>
    /// Ends the game when the player enters the trigger.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // The platform trigger is matched by its exact name and ends the game without the
            // enemy sound.
            if (name != "Death Trigger Platform")
            {
                SoundController.instance.PlayEnemy();
            }
            SoundController.instance.PlayGameOver();
            GameController.instance.GameOver();
        }
    }
}
