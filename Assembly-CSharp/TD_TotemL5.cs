/*
 * Totem variant that raises the pier platform and hides the blocking collider when it lowers, and
 * drops the pier and restores the collider when it rises, in addition to the base move.
 */
using UnityEngine;

public class TD_TotemL5 : TD_Totem
{
    public DropablePlatform pier;

    public GameObject blockingCollider;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
    }

    protected override void LowerTotem()
    {
        pier.RaisePlatform();
        blockingCollider.SetActive(false);
        base.LowerTotem();
    }

    protected override void RaiseTotem()
    {
        pier.DropPlatform();
        blockingCollider.SetActive(true);
        base.RaiseTotem();
    }
}
