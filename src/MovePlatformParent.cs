using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a block's platforms. While SceneManager lets platforms move, they move up and down around
/// where they started.
/// </summary>
public class MovePlatformParent : MonoBehaviour
{
    public float amplitude = 1f;
    public float speed = 2f;

    List<Transform> platforms = new List<Transform>();
    List<Vector3> startPositions = new List<Vector3>();
    float phase;

    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            platforms.Add(transform.GetChild(i));
            startPositions.Add(transform.GetChild(i).localPosition);
        }
    }

    /// <summary>
    /// Waits a frame, then puts the platforms back where they started.
    /// </summary>
    public IEnumerator WaitAndReset()
    {
        yield return null;
        phase = 0;
        for (int i = 0; i < platforms.Count; i++)
        {
            platforms[i].localPosition = startPositions[i];
        }
    }

    void Update()
    {
        if (SceneManager.instance.mayPlatformsMove)
        {
            phase += Time.deltaTime * speed;
            for (int i = 0; i < platforms.Count; i++)
            {
                platforms[i].localPosition = startPositions[i] + new Vector3(0, Mathf.Sin(phase) * amplitude, 0);
            }
        }
    }
}
