using UnityEngine;

/// <summary>
/// While a run is on, the camera eases along x after the player, keeping the offset it had at the
/// start.
/// </summary>
public class CameraFollower : MonoBehaviour
{
    public static CameraFollower instance = null;

    public Transform player;
    public float smoothing = 5f;
    public bool IsStart;
    public Vector3 offset;

    void Awake()
    {
        instance = this;
        offset = transform.position - player.position;
    }

    void LateUpdate()
    {
        if (IsStart)
        {
            float x = Mathf.Lerp(transform.position.x, player.position.x + offset.x, Time.deltaTime * smoothing);
            transform.position = new Vector3(x, transform.position.y, transform.position.z);
        }
    }
}
