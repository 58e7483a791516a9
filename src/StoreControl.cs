/*
 * Restore forwards straight to UnityHelper.Unity_Restore and keeps no state.
 */
using UnityEngine;

public class StoreControl : MonoBehaviour
{
    public void Restore()
    {
        UnityHelper.Unity_Restore();
    }
}
