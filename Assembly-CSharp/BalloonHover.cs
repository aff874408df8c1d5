/*
 * Makes an object drift endlessly around its starting local position. Each leg picks a random
 * point within one unit on each axis of that position and lerps there at a randomised speed, one
 * step per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BalloonHover : MonoBehaviour
{
    Vector3 pos;
    Vector3 defaultPos;
    Vector3 newPos;
    float fracJ;
    float jLength;
    float startTime;

    [SerializeField] float moveSpeed = 1.5f;
    bool moving;
    
	// Use this for initialization
	void Start ()
    {
		if(moveSpeed == 0f)
        {
            // A configured speed of zero becomes a random value from 0 to 1. Any other value
            // becomes a random speed between 0.001 and the configured value.
            moveSpeed = Random.Range(0f, 1f);

        } else
        {
            moveSpeed = Random.Range(0.001f, moveSpeed);
        }

        defaultPos = transform.localPosition;
        moving = true;
        StartCoroutine(MoveBalloon());
    }

    IEnumerator MoveBalloon ()
    {
        while (moving)
        {
            startTime = Time.time;
            pos = transform.localPosition;

            newPos = defaultPos;
            newPos.x += Random.Range(-1f, 1f);
            newPos.y += Random.Range(-1f, 1f);
            newPos.z += Random.Range(-1f, 1f);

            jLength = Mathf.Abs((newPos - pos).magnitude);

            // fracJ is the distance covered divided by the leg length. With speed 0.5 and a leg of
            // length 1, it reaches 1 after two seconds.
            fracJ = (Time.time - startTime) * moveSpeed / jLength;

            while (fracJ < 1.0f)
            {
                fracJ = (Time.time - startTime) * moveSpeed / jLength;
                // Vector3.Lerp clamps t to 1, so the last step lands exactly on newPos before the
                // next leg starts.
                transform.localPosition = Vector3.Lerp(pos, newPos, fracJ);
                yield return null;
            }
        }


    }
}
