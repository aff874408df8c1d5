/*
 * Weighing scale. A rock on the TD_Rock layer that enters its trigger is made kinematic,
 * reparented to the scale's parent and announced with a sound, and the animator trigger and text
 * show its weight. When the rock leaves, the animator goes back to Idle, the text is cleared, and
 * the rock is unparented and returned to physics.
 */
using UnityEngine;
using TMPro;

public class TD_Scale : MonoBehaviour
{
    [SerializeField]
    Animator animator;

    [SerializeField]
    TMP_Text displayText;

    [SerializeField]
    AudioClip scaleSFX;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("TD_Rock"))
        {
            TD_Rock rock = other.gameObject.GetComponent<TD_Rock>();
            // Kinematic keeps the rock from being moved by physics while it rests on the scale.
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;

            other.gameObject.transform.parent = transform.parent;

            if (AudioManager.instance)
            {
                AudioManager.instance.PlayOneShotSFX(scaleSFX, 1, transform.position);
            }

            // Only weights 2, 3 and 5 have a display; any other weight still freezes the rock but
            // leaves the animator and text as they were.
            if (rock.weight == 2)
            {
                animator.SetTrigger("Two");
                displayText.text = "2";
            }
            else if(rock.weight == 3)
            {
                animator.SetTrigger("Three");
                displayText.text = "3";
            }
            else if (rock.weight == 5)
            {
                animator.SetTrigger("Five");
                displayText.text = "5";
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("TD_Rock"))
        {
            animator.SetTrigger("Idle");

            // This undoes the freeze from OnTriggerEnter, so the rock falls normally once it is
            // off the scale.
            other.gameObject.GetComponent<Rigidbody>().isKinematic = false;

            other.gameObject.transform.parent = null;

            displayText.text = string.Empty;
        }
    }
}
