/*
 * ShakeCamera sets a one-second duration and a magnitude of 0.3, then runs a coroutine that moves
 * Camera.main by a random x/y offset of up to ±magnitude each frame. When time runs out it puts
 * the camera back at its starting position and invokes GameController.OnOpenGameOverWindow. Awake
 * puts the component in the static instance field.
 */
using System.Collections;
using UnityEngine;

// Shake camera.  
public class CameraShakeScript : MonoBehaviour
{
    const float startShakeDelta = 0.1f;
    const float shakeDecay = 0.002f;

    public static CameraShakeScript instance = null;
    float duration;
    float magnitude;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Shakes the camera.
    /// </summary>
    public void ShakeCamera() {
        duration = 1;        
        magnitude = startShakeDelta * 3;

        StartCoroutine(Shake());
    }

    /// <summary>
    /// Shake this instance.
    /// </summary>
    IEnumerator Shake() {
        float elapsed = 0.0f;        
        Vector3 originalCamPos = Camera.main.transform.position;
        while (elapsed < duration) { 
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;
            // The damper stays 1 for the first 75% of the duration, then falls linearly to 0. For
            // example, percentComplete 0.875 gives 1 - clamp(0.5) = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);            
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;
            Camera.main.transform.position = new Vector3(originalCamPos.x + x, originalCamPos.y + y, originalCamPos.z);
            yield return null;
        }
        Camera.main.transform.position = originalCamPos;
        GameController.OnOpenGameOverWindow.Invoke();
    }
}
