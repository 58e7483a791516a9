using UnityEngine;
using System.Collections;

[System.Serializable]
public class Mute
{
    public UnityEngine.UI.Image image;
    public Sprite on;
    public Sprite off;

    public void SetSprite(bool isOn)
    {
        // The sprite is inverted: isOn (muted) shows the off sprite.
        image.overrideSprite = isOn ? off : on;
    }
}

public class SoundController : MonoBehaviour
{

    public Mute muteMenu;
    public Mute muteGameOver;
    public AudioSource bounce;
    public AudioSource coin;
    public AudioSource enemy;
    public AudioSource gameover;
    public AudioSource gravityChange;
    public AudioSource trampoline;
    public AudioSource main;
    public AudioSource heroUnlocked;
    public AudioSource buttonAppears;
    public AudioSource videoWatched;
    public AudioSource screenSplash;
    /// <summary>
    /// Empty until Awake, so Mute before Awake changes nothing but the sprites.
    /// </summary>
    AudioSource[] sources = new AudioSource[0];
    public static SoundController instance = null;

    void Awake(){
        instance = this;
        // Every source must be assigned in the inspector, or Mute will throw on a null entry.
        sources = new AudioSource[] {bounce, coin, enemy, gameover, gravityChange, trampoline, main, heroUnlocked, buttonAppears, videoWatched, screenSplash};
    }

    /// <summary>
    /// Plays the main.
    /// </summary>
    public void PlayMain(bool play) 
    {
        if (play) {
            main.Play();
        } else {
            main.Stop();
        }
    }

    /// <summary>
    /// Plays the bounce.
    /// </summary>
    public void PlayBounce() 
    {
        bounce.Play();
    }

    /// <summary>
    /// Plays the hero unlocked.
    /// </summary>
    public void PlayHeroUnlocked() 
    {
        heroUnlocked.Play();
    }

    /// <summary>
    /// Plays the video watched.
    /// </summary>
    public void PlayVideoWatched() 
    {
        videoWatched.Play();
    }

    /// <summary>
    /// Plays the button appears.
    /// </summary>
    public void PlayButtonAppears() 
    {
        buttonAppears.Play();
    }

    /// <summary>
    /// Plays the coin.
    /// </summary>
    public void PlayCoin() 
    {
        // Each coin plays on its own clone, so rapid pickups overlap instead of restarting one
        // sound.
        AudioSource coinPlay = Instantiate(coin);
        StartCoroutine(PlayAndDestroy(coinPlay));
    }

    /// <summary>
    /// Coin sound on cloned object.
    /// </summary>
    /// <returns>The and destroy.</returns>
    /// <param name="audioSource">Audio source.</param>
    IEnumerator PlayAndDestroy(AudioSource audioSource) 
    {
        audioSource.Play();
        // The clone is destroyed only once playback stops.
        while (audioSource.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        Destroy(audioSource.gameObject);
        yield return null;
    }

    /// <summary>
    /// Plays the enemy.
    /// </summary>
    public void PlayEnemy() 
    {
        enemy.Play();
    }

    /// <summary>
    /// Plays the game over.
    /// </summary>
    public void PlayGameOver() 
    {
        gameover.Play();
    }

    /// <summary>
    /// Plays the gravity change.
    /// </summary>
    public void PlayGravityChange() 
    {
        gravityChange.Play();
    }

    /// <summary>
    /// Plays the trampoline.
    /// </summary>
    public void PlayTrampoline() 
    {        
        trampoline.Play();
    }

    /// <summary>
    /// Plays the screen spash.
    /// </summary>
    public void PlayScreenSpash() 
    {
        screenSplash.Play();
    }

    public void Mute()
    {
        // Bounce's mute state drives the toggle; all sources are set to its opposite so they stay
        // in sync.
        bool mute = !bounce.mute;
        foreach (AudioSource source in sources)
        {
            source.mute = mute;
        }
        // Both mute buttons are kept showing the same state.
        muteMenu.SetSprite(mute);
        muteGameOver.SetSprite(mute);
    }
}
