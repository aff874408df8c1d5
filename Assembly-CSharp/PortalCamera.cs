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
        // endPortal, turned with the portals.
        offSetFromPortal = pCam.position - endPortal.position;

        // The signed yaw from endPortal to basePortal turns both the offset and the view. For
        // example, an endPortal facing 90 degrees and a basePortal facing 0 turn them by -90.
        angularDiff = Vector3.SignedAngle(endPortal.forward, basePortal.forward, Vector3.up);
        portalRotDiff = Quaternion.AngleAxis(angularDiff, Vector3.up);
        transform.position = basePortal.position + portalRotDiff * offSetFromPortal;
        newDir = portalRotDiff * pCam.forward;

        transform.rotation = Quaternion.LookRotation(newDir, Vector3.up);

    }
}
