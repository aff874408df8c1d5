/*
 * Holds one object from the Weapon layer in place while it is inside this trigger. On entry, a
 * FixedJoint joins the object to rigid, and optional haptic pulses fire on both configured hand
 * sources. On exit, the joint is removed and the object's rigidbody is made non-kinematic unless a
 * hand holds it.
 */
using UnityEngine;
using Valve.VR;

public class ObjectAttach : MonoBehaviour
{
    [SerializeField] bool objectAttached = false;
    [SerializeField] GameObject attachedObj;

    [SerializeField] bool haptics = false;
    [SerializeField] SteamVR_Action_Vibration vibrationAction;
    [SerializeField] SteamVR_Input_Sources left;
    [SerializeField] SteamVR_Input_Sources right;

    [SerializeField] Rigidbody rigid;


    private void OnTriggerEnter(Collider collision)
    {
        if (objectAttached == false && collision.gameObject.layer == LayerMask.NameToLayer("Weapon"))
        {
            // Set first so that a second Weapon object entering while one is held is ignored.
            objectAttached = true;

            collision.gameObject.AddComponent<FixedJoint>();
            collision.gameObject.GetComponent<FixedJoint>().connectedBody = rigid;
            collision.gameObject.GetComponent<FixedJoint>().enablePreprocessing = false;

            if (haptics == true)
            {
                // Each call is a 0.1-second pulse at frequency 100 and full amplitude, starting
                // immediately.
                vibrationAction.Execute(0, 0.1f, 100, 1, left);
                vibrationAction.Execute(0, 0.1f, 100, 1, right);
            }
            attachedObj = collision.gameObject;
        }
    }

    private void OnTriggerExit(Collider collision)
    {
        // Only the attached object is released; other objects leaving the trigger are ignored.
        if (collision.gameObject == attachedObj)
        {
            objectAttached = false;
            if (collision.gameObject.GetComponent<FixedJoint>())
            {
                Destroy(collision.gameObject.GetComponent<FixedJoint>());
            }
            // Expects an Interactable on the object. The rigidbody stays kinematic while a hand
            // holds the object.
            if (collision.gameObject.GetComponent<Valve.VR.InteractionSystem.Interactable>().attachedToHand == null)
            {
                collision.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            }
            attachedObj = null;
        }
    }
}
