/*
 * Rotatable totem that must face a master totem. Each physics step until it does, it tests the
 * angle between its forward direction and the direction to the master, and plays a scrape sound
 * after enough turning. A ConnectingReciever only counts once its child totem also faces the
 * master. When it faces the master, it turns kinematic, snaps to look straight at it, grows its
 * eye beams out to the master's distance, plays a sound and destroys its interaction components.
 * TH_Manager reads facingMasterTotem and calls DisableEyeBeams once the whole puzzle is solved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valve.VR.InteractionSystem;

/// <summary>
/// Single and ConnectingSender only need to face the master; ConnectingReciever also waits on its
/// childTotem.
/// </summary>
public enum TH_TotemType { Single, ConnectingReciever, ConnectingSender };

public class TH_Totem : MonoBehaviour
{
    public float rotationAmount;

    public bool facingMasterTotem;

    public TH_TotemType type;

    /// <summary>
    /// Zero scale keeps the beams invisible until ShowBeams grows them.
    /// </summary>
    Vector3 startScale = Vector3.zero;

    public GameObject MasterTotem;

    public GameObject childTotem;

    public Transform[] eyes;

    public GameObject[] eyeBeams;

    public Interactable interactableScript;
    public CircularDrive circularDrive;
    public LinearMapping linearMapping;

    Vector3 lastRot;

    public AudioClip scrape;
    public AudioClip totemComplete;

    public float beamSpeed = 0.1f;

    /// <summary>
    /// Measured once in Awake; the beams grow until their z scale reaches this value, and the
    /// gizmos draw a line of this length.
    /// </summary>
    public float distToMaster;

    public float nextSFXTime;
    public float sfxTimeInterval;

    private void Awake()
    {
        for (int i = 0; i < eyes.Length; i++)
        {
            // eyeBeams is indexed by eyes, so it needs at least as many entries as eyes.
            eyeBeams[i].transform.position = eyes[i].position;
            eyeBeams[i].transform.localScale = startScale;
        }

        distToMaster = Vector3.Distance(transform.position, MasterTotem.transform.position);
        lastRot = transform.rotation.eulerAngles;
    }

    private void FixedUpdate()
    {
        if (!facingMasterTotem)
        {
            CheckDirection();
            CheckRotation();
        }
    }

    void CheckDirection()
    {
        Vector3 desiredDir = (MasterTotem.transform.position - transform.position).normalized;
        // Both vectors are unit length, so a dot of 0.995 or more means the totem points within
        // about 5.7 degrees of the master.
        float dot = Vector3.Dot(desiredDir, transform.forward);
        if (type == TH_TotemType.ConnectingReciever)
        {
            if (childTotem.GetComponent<TH_Totem>().facingMasterTotem
                && dot >= 0.995f)
            {
                FacingMasterTotem();
            }
        }
        else if (dot >= 0.995f)
        {
            FacingMasterTotem();
        }
    }

    private void OnDrawGizmos()
    {
        switch (type)
        {
            case TH_TotemType.Single:
                Gizmos.color = Color.red;
                break;
            case TH_TotemType.ConnectingReciever:
                Gizmos.color = Color.cyan;
                break;
            case TH_TotemType.ConnectingSender:
                Gizmos.color = Color.yellow;
                break;
            default:
                break;
        }

        if (facingMasterTotem)
        {
            Gizmos.color = Color.magenta;
        }

        if (MasterTotem)
        {
            Gizmos.DrawLine(transform.position, MasterTotem.transform.position);
        }
        Gizmos.DrawLine(transform.position + Vector3.up, transform.forward + transform.position + Vector3.up);
        // Projects forward in the XZ plane by distToMaster at 1 unit up, so it can be compared
        // with the line to the master.
        Gizmos.DrawLine(transform.position + Vector3.up, new Vector3(transform.position.x + transform.forward.x * distToMaster, transform.position.y + 1, transform.position.z + transform.forward.z * distToMaster));
    }

    public void CheckRotation()
    {
        Vector3 dir = transform.rotation.eulerAngles;

        // The sound needs both a turn beyond rotationAmount since the last sound and
        // sfxTimeInterval seconds to have passed.
        if (Mathf.Abs(lastRot.y - dir.y) > rotationAmount && nextSFXTime < Time.time)
        {
            nextSFXTime = Time.time + sfxTimeInterval;
            if (AudioManager.instance != null)
            {
                AudioManager.instance.PlayOneShotSFX(scrape, 1);
            }
            lastRot = dir;
        }
    }

    void FacingMasterTotem()
    {
        facingMasterTotem = true;
        StartCoroutine(ShowBeams());

        if (AudioManager.instance)
        {
            AudioManager.instance.PlayOneShotSFX(totemComplete, 1, transform.position);
        }

        DestroyInteractions();
    }

    IEnumerator ShowBeams()
    {
        // Kinematic so physics can no longer turn the totem once it is locked.
        GetComponent<Rigidbody>().isKinematic = true;

        Vector3 desiredPos = transform.position - MasterTotem.transform.position;
        // -desiredPos points from this totem to the master, so the totem snaps to face it exactly
        // instead of staying within the dot tolerance.
        transform.rotation = Quaternion.LookRotation(-desiredPos, Vector3.up);

        Vector3 newScale = new Vector3(1, 1, 0);

        // Beams grow by beamSpeed each frame with x and y at 1. Example: beamSpeed 0.1 and
        // distToMaster 5 take about 50 frames. Only the first beam is tested, since every beam
        // gets the same scale.
        while (eyeBeams[0].transform.localScale.z < distToMaster)
        {
            newScale.z += beamSpeed;
            for (int i = 0; i < eyeBeams.Length; i++)
            {
                eyeBeams[i].transform.localScale = newScale;
            }
            yield return null;
        }
    }

    public void DisableEyeBeams()
    {
        for(int i = 0; i < eyeBeams.Length; i++)
        {
            eyeBeams[i].SetActive(false);
        }
    }

    void DestroyInteractions()
    {
        Destroy(circularDrive);
        Destroy(linearMapping);
        Destroy(interactableScript);
    }
}
