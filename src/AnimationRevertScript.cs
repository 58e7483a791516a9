using UnityEngine;

// <summary>
// Component for revert animations.
// </summary>
public class AnimationRevertScript : MonoBehaviour
{
    /// <summary>
    /// Disappears this instance.
    /// </summary>
    public void Disappear()
    {
        // The root Animator is optional; a missing one is skipped rather than throwing.
        if (GetComponent<Animator>())
        {
            GetComponent<Animator>().SetBool("Active", false);
        }
        // GetComponentsInChildren also returns this object's own Animator, so the root receives
        // the flag twice.
        foreach (Animator anim in gameObject.GetComponentsInChildren<Animator>())
        {
            anim.SetBool("Active", false);
        }
    }
    /// <summary>
    /// Appears this instance.
    /// </summary>
    public void Appear()
    {
        if (GetComponent<Animator>())
        {
            GetComponent<Animator>().SetBool("Active", true);
        }
        foreach (Animator anim in gameObject.GetComponentsInChildren<Animator>())
        {
            anim.SetBool("Active", true);
        }
    }
}
