/*
 * Stops an arrow when it strikes an object on the Archery_Target layer. It tells any AT_Target on
 * that object that it was hit, freezes both the shaft and head rigidbodies so they neither move
 * nor collide, and plays a random hit sound through AudioManager when one exists. It then
 * deactivates parentObject. Hits on any other layer are ignored.
 */
using UnityEngine;

public class AT_Arrow : MonoBehaviour {

    public Rigidbody shaftRigid;
    public Rigidbody headRigid;

    public AudioClip[] arrowHitSFX;
    public GameObject parentObject;

	private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Archery_Target"))
        {
            if (col.gameObject.GetComponent<AT_Target>())
            {
                col.gameObject.GetComponent<AT_Target>().BeenHit();
            }

            #region Freeze Arrows

            shaftRigid.velocity = Vector3.zero;
            shaftRigid.angularVelocity = Vector3.zero;
            // Switching to ContinuousSpeculative before setting isKinematic keeps a collision mode
            // that Unity supports for kinematic bodies.
            shaftRigid.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            shaftRigid.isKinematic = true; 
            shaftRigid.GetComponent<BoxCollider>().enabled = false;

            headRigid.velocity = Vector3.zero;
            headRigid.angularVelocity = Vector3.zero;
            headRigid.collisionDetectionMode = CollisionDetectionMode.ContinuousSpeculative;
            headRigid.isKinematic = true;
            headRigid.GetComponent<BoxCollider>().enabled = false;
            #endregion

            if (arrowHitSFX.Length > 0 && AudioManager.instance != null)
            {
                // Random.Range with int bounds excludes the upper bound, so with 3 clips the index
                // is 0, 1 or 2.
                AudioManager.instance.PlayOneShotSFX(arrowHitSFX[Random.Range(0,arrowHitSFX.Length)], 1, transform.position);
            }

            // Runs last, after the hit has been reported and the sound has been requested.
            parentObject.SetActive(false);
        }
    }
}
