/*
 * Marks itself hit when an object on the "Weapon" layer enters its trigger, then dissolves that
 * object if it can and turns off its collider.
 */
using UnityEngine;

public class BasketController : MonoBehaviour
{
    public bool hit;
    [SerializeField] private GameObject particles;
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.layer == LayerMask.NameToLayer("Weapon")) { 
            hit = true;

            if (other.gameObject.GetComponent<Dissolver>()) other.gameObject.GetComponent<Dissolver>().Begin();
            // With the weapon's collider turned off, it cannot trigger this or any other basket
            // again.
            other.GetComponent<Collider>().enabled = false;


            if (particles) particles.SetActive(true);
        }
    }
}
