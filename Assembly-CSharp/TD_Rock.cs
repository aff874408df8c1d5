/*
 * Rock that docks onto a totem when it lands on an upward-facing surface of an object on the
 * TD_Totem layer. It then parents itself to that totem, adds its weight to the totem's Weight and
 * turns kinematic. While held in a hand, each physics step undoes the docking: it subtracts its
 * weight, unparents itself and restores the TD_Rock layer.
 */
using UnityEngine;
using Valve.VR.InteractionSystem;

public class TD_Rock : MonoBehaviour
{
    public int weight;

    Rigidbody rigid;

    public bool placed;

    TD_Totem currTotem;

    public Interactable interactable;

    private void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    private void OnCollisionEnter(Collision col)
    {
        // Only the first contact normal is tested, and it must match Vector3.up, so a hit on the
        // side of the totem does not dock the rock.
        if(col.gameObject.layer == LayerMask.NameToLayer("TD_Totem") && !placed && col.contacts[0].normal == Vector3.up)
        {
            placed = true;
            if (col.gameObject.GetComponent<TD_Totem>())
            {
                currTotem = col.gameObject.GetComponent<TD_Totem>();
            }
            else if (col.gameObject.GetComponentInParent<TD_Totem>())
            {
                currTotem = col.gameObject.GetComponentInParent<TD_Totem>();
            }
            transform.parent = currTotem.transform;
            currTotem.Weight += weight;
            // On the TD_Totem layer this rock is itself a landing surface, so a rock stacked on it
            // finds the same totem through GetComponentInParent and adds to its weight.
            gameObject.layer = LayerMask.NameToLayer("TD_Totem");
            rigid.isKinematic = true;
        }
    }

    private void FixedUpdate()
    {
        if (interactable.attachedToHand != null)
        {
            if (currTotem != null)
            {
                // currTotem is cleared right after this, so the weight is subtracted only once per
                // grab, even though this block runs every step while the rock is held.
                currTotem.Weight -= weight;
            }
            currTotem = null;
            placed = false;
            transform.parent = null;
            gameObject.layer = LayerMask.NameToLayer("TD_Rock");
        }
    }
}
