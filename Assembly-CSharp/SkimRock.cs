/*
 * Skims a pooled rock on water. FixedUpdate tracks the current and previous velocity and the
 * horizontal speed. When the rock enters a Water trigger moving faster than minSpeed horizontally,
 * it gets an impulse from the previous velocity with the vertical part flipped and doubled;
 * otherwise it goes back to the pool. It also returns after landing once it has spent a total of
 * one second with no horizontal speed. OnEnable resets thrown, returning and timer for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkimRock : MonoBehaviour
{
    Rigidbody rigid;
    Vector3 currVeloc;
    Vector3 lastVeloc;
    Vector3 xzVeloc;
    float xzSpeed;

    bool thrown = false;
    float timer = 0;
    bool hitFloor = false;
    MeshCollider col;
    bool returning = false;

    [SerializeField] float minSpeed = 1;
    [SerializeField] float multiplier = .9f;

    private void OnEnable()
    {
        thrown = false;
        returning = false;
        timer = 0;

        if (rigid == null)
        {
            rigid = GetComponent<Rigidbody>();
        }

        if (col == null)
        {
            col = GetComponent<MeshCollider>();
        }

        if (col.enabled == false)
        {
            col.enabled = true;
        }
    }

    private void FixedUpdate()
    {
        // Shifted before reading, so lastVeloc is one physics step older than currVeloc.
        lastVeloc = currVeloc;
        currVeloc = rigid.velocity;
        xzVeloc.Set(currVeloc.x, 0, currVeloc.z);
        xzSpeed = Mathf.Abs(xzVeloc.magnitude);

        if (xzSpeed == 0f && thrown && hitFloor)
        {
            timer += Time.deltaTime;
            // returning keeps ReturnToPool from being started twice.
            if (timer >= 1f && returning == false)
            {
                returning = true;
                StartCoroutine(ReturnToPool());
            }
        }
    }

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Water"))
        {
            thrown = true;
            hitFloor = true;

            if (xzSpeed > minSpeed)
            {
                // With lastVeloc (4, -3, 0) and multiplier 0.9, the impulse is (3.6, 5.4, 0),
                // sending the rock up and onward.
                rigid.AddForce(new Vector3(lastVeloc.x, -lastVeloc.y * 2, lastVeloc.z) * multiplier, ForceMode.Impulse);
            }
            else
            {
                returning = true;
                StartCoroutine(ReturnToPool());
            }
        }
    }

    public void SetThrown()
    {

    }

    IEnumerator ReturnToPool()
    {
        float deathTime = 0;
        // The collider is turned off first so the rock stops triggering water during the
        // one-second wait.
        col.enabled = false;

        while (deathTime < 1f)
        {
            deathTime += Time.deltaTime;
            yield return null;
        }

        gameObject.SetActive(false);
    }

}
