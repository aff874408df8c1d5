/*
 * Rotatable totem whose world rotation is copied each physics step onto the pier's local rotation
 * until it points within one degree of requiredRot about Y. A scrape sound plays while it turns.
 * Once it reaches the target it snaps itself and the pier to exactly requiredRot and sets
 * facingDesiredRot, which the level manager reads. It also hides the blocking collider and
 * destroys its hand-interaction components.
 */
using UnityEngine;
using Valve.VR.InteractionSystem;

public class TH_L5Totem : MonoBehaviour
{
    [SerializeField]
    Transform pier;

    [SerializeField]
    GameObject blockingCollider;

    [SerializeField]
    float requiredRot;

    [SerializeField]
    AudioClip rotClip;

    public bool facingDesiredRot;

    Quaternion quater;
    Vector3 lastRot;

    [SerializeField]
    float rotAmountForSFX;

    float nextSFXTime;

    [SerializeField]
    float sfxInterval;

    [SerializeField]
    Interactable interactable;

    [SerializeField]
    LinearMapping linearMapping;
    [SerializeField]

    CircularDrive circularDrive;

    public AudioClip completedClip;

    private void Awake()
    {
        lastRot = transform.localRotation.eulerAngles;
    }

    private void FixedUpdate()
    {
        if (!facingDesiredRot)
        {
            CheckRotation();
        }
    }

    void CheckRotation()
    {
        quater = transform.rotation;
        pier.localRotation = quater;

        // lastRot only updates when the sound plays, so the turn is measured from the last sounded
        // angle. Example: with a threshold of 15 and an interval of 0.5, the sound plays at most
        // once every 0.5 s, and only after a further 15-degree turn.
        if (Mathf.Abs(lastRot.y - quater.eulerAngles.y) > rotAmountForSFX && nextSFXTime < Time.time)
        {
            nextSFXTime = Time.time + sfxInterval;
            if (AudioManager.instance != null)
            {
                AudioManager.instance.PlayOneShotSFX(rotClip, 1);
            }
            lastRot = transform.localRotation.eulerAngles;
        }

        // Snaps when within 1 degree of the target; after facingDesiredRot is set, FixedUpdate
        // stops calling this, so the snap is final.
        if (Mathf.Abs(requiredRot - quater.eulerAngles.y) < 1)
        {
            quater.eulerAngles = new Vector3(0, requiredRot, 0);
            transform.localRotation = quater;
            pier.localRotation = quater;
            facingDesiredRot = true;
            blockingCollider.SetActive(false);
            DisableInteractions();
        }
    }

    void DisableInteractions()
    {
        if (AudioManager.instance)
        {
            AudioManager.instance.PlayOneShotSFX(completedClip, 1, transform.position);
        }

        // With these components gone, the totem can no longer be grabbed or spun.
        Destroy(circularDrive);
        Destroy(linearMapping);
        Destroy(interactable);
    }
}
