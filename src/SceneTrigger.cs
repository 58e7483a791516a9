/*
 * When the Player enters this 2D trigger, spawns the next block after BearingScene, then ignores
 * further entries for two seconds through the once flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SceneTrigger : MonoBehaviour
{
    public GameObject BearingScene;

    private bool once = false;
    
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player") && !once)
        {
            SceneManager.instance.SpawnScene(BearingScene);
            StartCoroutine(block());
        }
    }

    IEnumerator block()
    {
        once = true;
        yield return new WaitForSeconds(2f);
        once = false;
    }
}
