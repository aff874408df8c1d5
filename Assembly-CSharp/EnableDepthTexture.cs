/*
 * Makes this object's camera render a depth-and-normals texture, in edit mode as well as play
 * mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnableDepthTexture : MonoBehaviour {

    void Start() {
        GetComponent<Camera>().depthTextureMode = DepthTextureMode.DepthNormals;
    }
}
