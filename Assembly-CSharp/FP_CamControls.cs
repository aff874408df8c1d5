/*
 * Mouse-look for a first-person rig. Create records the starting local rotations. RotateLook adds
 * mouse yaw to the character's target rotation and pitch to the camera's target rotation,
 * optionally clamps the pitch, and then applies both directly or by slerping. Create must run
 * before RotateLook, or the targets start from default quaternions.
 */
using UnityEngine;

[System.Serializable]
public class FP_CamControls
{
    public bool smoothing = false;

    /// <summary>
    /// ySensitivity scales Mouse X, which yaws around Y. xSensitivity scales Mouse Y, which pitches
    /// around X.
    /// </summary>
    public float xSensitivity = 1.5f;
    public float ySensitivity = 1.5f;
    public float smoothTime = 2.5f;

    public bool clampVerticalRotation = true;
    public float minimumX = -90f;
    public float maximumX = 90f;

    private Quaternion m_CharacterRotationTarget;
    private Quaternion m_CameraRotationTarget;

    public void Create(Transform target, Transform camera)
    {
        m_CharacterRotationTarget = target.localRotation;
        m_CameraRotationTarget = camera.localRotation;
    }

    public void RotateLook(Transform target, Transform camera)
    {
        float yRot = Input.GetAxis("Mouse X") * ySensitivity;
        float xRot = Input.GetAxis("Mouse Y") * xSensitivity;

        m_CharacterRotationTarget *= Quaternion.Euler(0f, yRot, 0f);
        // The negation makes moving the mouse up turn the camera upward, since a positive X
        // rotation in Unity tilts it down.
        m_CameraRotationTarget *= Quaternion.Euler(-xRot, 0f, 0f);

        if (clampVerticalRotation)
            m_CameraRotationTarget = ClampRotationAroundXAxis(m_CameraRotationTarget);

        if (smoothing)
        {
            // Each frame closes smoothTime times deltaTime of the remaining gap. With 2.5 at 60
            // fps, that is about 4% per frame.
            target.localRotation = Quaternion.Slerp(target.localRotation, m_CharacterRotationTarget,
                smoothTime * Time.deltaTime);
            camera.localRotation = Quaternion.Slerp(camera.localRotation, m_CameraRotationTarget,
                smoothTime * Time.deltaTime);
        }
        else
        {
            target.localRotation = m_CharacterRotationTarget;
            camera.localRotation = m_CameraRotationTarget;
        }
    }

    Quaternion ClampRotationAroundXAxis(Quaternion rotation)
    {
        // Dividing by w makes w equal 1, so x becomes tan of half the X angle. The camera target
        // only receives X rotations here, so x alone encodes the pitch. For example, at a 120
        // degree pitch x is about 1.732; atan gives 60, doubled to 120, clamped to 90, and x
        // becomes tan(45), which is 1.
        rotation.x /= rotation.w;
        rotation.y /= rotation.w;
        rotation.z /= rotation.w;
        rotation.w = 1.0f;

        float angleX = 2.0f * Mathf.Rad2Deg * Mathf.Atan(rotation.x);

        angleX = Mathf.Clamp(angleX, minimumX, maximumX);

        rotation.x = Mathf.Tan(0.5f * Mathf.Deg2Rad * angleX);

        return rotation;
    }
}
