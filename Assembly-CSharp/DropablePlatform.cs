using UnityEngine;
using DG.Tweening;

/// <summary>
/// Lowers or lifts the platform by yDist over moveTime seconds, relative to its current height,
/// as TD_Totem moves.
/// </summary>
public class DropablePlatform : MonoBehaviour
{
    [SerializeField] float yDist;
    [SerializeField] float moveTime;

    public void DropPlatform()
    {
        transform.DOMoveY(transform.position.y - yDist, moveTime);
    }

    public void RaisePlatform()
    {
        transform.DOMoveY(transform.position.y + yDist, moveTime);
    }
}
