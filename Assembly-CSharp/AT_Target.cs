/*
 * Holds a hit flag that BeenHit sets and ResetTarget clears. Both methods are virtual so
 * subclasses can extend them.
 */
using UnityEngine;

public class AT_Target : MonoBehaviour
{
    public bool targetHit = false;

    public virtual void BeenHit()
    {
        if (!targetHit)
        {
            targetHit = true;
        }
    }
    public virtual void ResetTarget()
    {
        targetHit = false;
    }
}
