using UnityEngine;

public class SmoothCam : MonoBehaviour
{
	public Camera eyes; // vr head camera

	public float distance;
	
	[Range(1f,25f)]
	public float lerpPosRate = 8f;
	[Range(1f,25f)]
	public float lerpRotRate = 4f;

    void FixedUpdate() 
	{
		if (!eyes) { return; }

		// Target is distance units ahead of the head along its facing.
		transform.position = Vector3.Lerp(transform.position, eyes.transform.position + eyes.transform.forward.normalized * distance, Mathf.Clamp01 (lerpPosRate * Time.fixedDeltaTime));
		transform.rotation = Quaternion.Slerp(transform.rotation, eyes.transform.rotation, Mathf.Clamp01 (lerpRotRate * Time.fixedDeltaTime));
	}
}
