/*
 * Moves the player of a 2D runner. Once CameraFollower reports a start, FixedUpdate ends the game
 * when the sprite is not visible, eases the horizontal speed toward a target, and sorts vertical
 * motion into Rising or Falling relative to the current gravity direction. Collision and trigger
 * callbacks for Platform- and Trampoline-tagged objects switch this state, lower or restore the
 * gravity scale, and add score for a landing after a gravity change. GravityChanger's event resets
 * the gravity-scale ramp.
 */
using UnityEngine;

public class GravityPlayerScript : MonoBehaviour
{

    public Rigidbody2D rb2d;
    public float Speed;
    public Transform camera; 
    float increaseSpeed = 0;
    public enum PlayerState {Grounded, Rising, Falling};
    public PlayerState state = PlayerState.Grounded;
    Vector3 offset = Vector3.zero;

    private float regularGravityScale;
    ParticleSystem playerParticle;
    ParticleSystem playerParticleTutorial;
    public PlayerState State {
        get
        {
            return state;
        }
    }
    void Awake()
    {
        this.state = PlayerState.Grounded;
        regularGravityScale = rb2d.gravityScale;
        GravityChanger.instance.OnGravityChangeTrigger += ResetIncreaseSpeed;
        // This is the camera-to-player offset at start, so later frames can measure how far the
        // player has drifted from that spacing.
        offset = camera.position - transform.position;
        // The first child's particles are used in normal play and the second child's while the
        // tutorial has started.
        playerParticle = transform.GetChild(0).GetComponent<ParticleSystem>();
        playerParticleTutorial = transform.GetChild(1).GetComponent<ParticleSystem>();
    }

    void ResetIncreaseSpeed()
    {
        increaseSpeed = 0;
    }

    void FixedUpdate()
    {
        if (!CameraFollower.instance.IsStart)
        {
            return;
        }

        if (!GetComponent<SpriteRenderer>().isVisible)
        {
            
            SoundController.instance.PlayGameOver();
            GameController.instance.GameOver();
        }
        if (transform.position.x + offset.x - camera.position.x > 0.5f)
        {
            // Each step closes 30% of the gap to the target. For example, starting from 6.0 toward
            // 8.8, the speed goes 6.84, then 7.428.
            Speed = Mathf.Lerp(Speed, 6.0f, 0.3f);
        }
        else if (transform.position.x + offset.x - camera.position.x < -0.5f)
        {
            Speed = Mathf.Lerp(Speed, 8.8f, 0.3f);
        }
        else
        {
            Speed = Mathf.Lerp (Speed, 8.8f, 0.3f);
        }
        // Horizontal velocity is skipped only when tutPlayerStop and pressInAdvance are both true.
        if (!TutorialController.instance.tutPlayerStop || !TutorialController.instance.pressInAdvance)
        {
            rb2d.velocity = new Vector2(Speed, rb2d.velocity.y);
        }

        if (state != PlayerState.Grounded)
        {
            // A negative product means velocity opposes gravity, which counts as Rising. Because
            // Mathf.Sign(0) is 1, zero vertical velocity under downward gravity also gives Rising.
            state = (Mathf.Sign (rb2d.velocity.y) * Mathf.Sign (Physics2D.gravity.y)) < 0 ?  PlayerState.Rising : PlayerState.Falling;
        }
        if (state == PlayerState.Falling)
        {
            if  (!TutorialController.instance.tutorialStarted)
                playerParticle.Play();
            else
                playerParticleTutorial.Play();
        }
        else
        { 
            if (!TutorialController.instance.tutorialStarted)
                playerParticle.Stop();
            else
                playerParticleTutorial.Stop();
        }
        if (state == PlayerState.Rising)
        {
            // After a trampoline lowers the gravity scale, increaseSpeed grows by 0.3 each slow,
            // nonzero rising step, so the gravity scale returns to regular at an accelerating
            // rate.
            if (Mathf.Abs(rb2d.velocity.y) < 10 && rb2d.velocity.y != 0) 
            {
                increaseSpeed += 0.3f;
                rb2d.gravityScale = Mathf.Lerp(rb2d.gravityScale, regularGravityScale, Time.deltaTime * increaseSpeed);
            }
        }
    }

    public void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Platform"))
        {
            
            // Hitting a platform while Rising grounds the player. Any other state only resets the
            // time scale.
            if (state == PlayerState.Rising)
            {
                // for bug with forward motion
                    state = PlayerState.Grounded; 
            }
            else
            {
                Time.timeScale = 1;
            }
            Vector2 contactPoint = PointConversion.ConvertWorldPoint(other.contacts[0].point, gameObject);
            // For a front contact, the player is moved vertically by half its height minus |y|,
            // opposite to y's sign. For example, with scale.y 1 and y 0.3 the shift is -0.2.
            if (contactPoint.x > 0.3f)
            {
                float shift = -Mathf.Sign(contactPoint.y) * (gameObject.transform.localScale.y / 2 - Mathf.Abs(contactPoint.y));
                gameObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y + shift);
            }
        }
        // The regular gravity scale is restored on every collision, not only with platforms.
        rb2d.gravityScale = regularGravityScale;
    }

    public void OnCollisionStay2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Platform") && gameObject.activeInHierarchy)
        {
            state = PlayerState.Grounded;
           
        }
    }

    public void OnCollisionExit2D(Collision2D other) {
        if (other.gameObject.CompareTag("Platform"))
        {
            state = (Mathf.Sign (rb2d.velocity.y) * Mathf.Sign (Physics2D.gravity.y)) < 0 ?  PlayerState.Rising : PlayerState.Falling;
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.CompareTag("Trampoline"))
        {
            // Trampolines act only on a player who is not grounded.
            if (state != PlayerState.Grounded)
            {
                rb2d.gravityScale = 0.7f;
                state = PlayerState.Rising;
                SoundController.instance.PlayTrampoline();
            }
        } else if (other.gameObject.CompareTag("Platform"))
        {
            state = PlayerState.Grounded;
            // The gravity flag is cleared on every platform entry, so each gravity change adds at
            // most one score.
            if (GravityChanger.instance.IsGravityChanged && TutorialController.instance.tutorialEnded)
            {
                ScoreCounter.instance.AddScore();
            }
            GravityChanger.instance.IsGravityChanged = false;
        }
    }


    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Platform"))
        {
            state = (Mathf.Sign(rb2d.velocity.y) * Mathf.Sign(Physics2D.gravity.y)) < 0 ? PlayerState.Rising : PlayerState.Falling;
        }
    }
}
