/*
 * Feeds rocks from an object pool. After waiting one frame, it spawns five rocks stacked one unit
 * apart, starting at this object. Each time a SkippableCollider object leaves its trigger, it
 * spawns another rock here and pushes it up and slightly toward negative z, scaled by force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnRocks : MonoBehaviour
{
    [SerializeField] ObjectPool rockPool;
    [SerializeField] float force;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return null;

        for (int i = 0; i < 5; i++)
        {
            rockPool.SpawnItem(new Vector3(transform.position.x, transform.position.y + i, transform.position.z));
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("SkippableCollider"))
        {
            GameObject item = rockPool.SpawnItem(transform.position);

            // Skips the push when the pool hands back no item.
            if (item != null)
            {
                item.GetComponent<Rigidbody>().AddForce(new Vector3(0, 1, -.1f) * force, ForceMode.Force);
            }
        }
    }
}
