using UnityEngine;

public class PortalCamera : MonoBehaviour {

    public Transform pCam;
    [SerializeField] Transform basePortal;
    [SerializeField] Transform endPortal;
    Vector3 offSetFromPortal;
    Vector3 newDir;
    float angularDiff;
    Quaternion portalRotDiff = Quaternion.identity;

    // Use this for initialization
    void Start () {

        if (VR_Player.instance)
        {
            pCam = VR_Player.instance.viewCam.transform;
        }
	}
	
	// Update is called once per frame
	void FixedUpdate () {

        if (pCam == null)
        {
            return;
        }


        // The camera keeps the same offset from basePortal as the player's view has from
        // endPortal.
        offSetFromPortal = pCam.position - endPortal.position;
        transform.position = basePortal.position + offSetFromPortal;

        // Quaternion.Angle is unsigned (0 to 180 degrees) and is applied as yaw about world up.
        // For example, portals facing 0 and 90 degrees turn the view 90 degrees.
        angularDiff = Quaternion.Angle(basePortal.rotation, endPortal.rotation);
        portalRotDiff = Quaternion.AngleAxis(angularDiff, Vector3.up);
        newDir = portalRotDiff * pCam.forward;

        transform.rotation = Quaternion.LookRotation(newDir, Vector3.up);

    }
}
