using UnityEngine;

/// <summary>
/// The main menu: each time it shows, the hero unlock button shows with its sound when a locked
/// hero is affordable.
/// </summary>
public class MainMenuScript : MonoBehaviour
{
    public AudioSource unlockButtonSound;

    void OnEnable()
    {
        setupUnlockButton();
    }

    public void setupUnlockButton()
    {
        bool active = HeroController.instance.IsUnlockButtonActive(ScoreCounter.instance.Coins);
        HeroController.instance.button.transform.parent.gameObject.SetActive(active);
        if (active)
        {
            unlockButtonSound.Play();
        }
    }

    public void StopUnlockButtonSound()
    {
        unlockButtonSound.Stop();
    }
}
