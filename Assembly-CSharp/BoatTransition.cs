/*
 * When the player enters this trigger, it starts the boat's timeline, empties the player's hands,
 * disables movement and parents the player to the boat. It then tweens the player over two seconds
 * to a point one unit above the boat.
 */
using UnityEngine;
using UnityEngine.Playables;
using DG.Tweening;
using Valve.VR;

public class BoatTransition : MonoBehaviour
{
    [SerializeField] PlayableDirector boat;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            boat.Play();
            VR_Player.instance.RemoveItemsFromHands();
            VR_Player.instance.DisableMovement();
            VR_Player.instance.transform.parent = boat.transform;
            // The target is taken once, so the tween ends where the boat was at entry, raised by
            // one unit.
            Vector3 currPos = boat.transform.position;
            currPos.y += 1;
            VR_Player.instance.transform.DOMove(currPos, 2);
        }
    }
}
