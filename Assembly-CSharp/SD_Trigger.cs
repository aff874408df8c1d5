/*
 * When a collider on the Weapon layer enters this trigger, the linked manager rotates its ring by
 * dir, the collider is switched off, its Dissolver starts if it has one, and a sound plays.
 */
using UnityEngine;

public class SD_Trigger : MonoBehaviour
{
    public SD_Manager manager;
    public int dir;

    public AudioClip ThrowMade;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Weapon"))
        {
            manager.RotateRing(dir);
            // Disabling the collider stops the same weapon from triggering the ring a second time.
            other.gameObject.GetComponent<Collider>().enabled = false;
            if (other.gameObject.GetComponent<Dissolver>())
            {
                other.gameObject.GetComponent<Dissolver>().Begin();
            }

            if (AudioManager.instance)
            {
                AudioManager.instance.PlayOneShotSFX(ThrowMade, 1, transform.position);
            }
        }
    }
}
