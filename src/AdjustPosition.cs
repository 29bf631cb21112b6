/*
 * Moves this object to viewport point (U, V) of the camera on mainCamera, where (0,0) is
 * bottom-left and (1,1) is top-right.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustPosition : MonoBehaviour
{

    public GameObject mainCamera;

    [Range(0f, 1f)]
    public float U;
    [Range(0f, 1f)]
    public float V;

    void Awake()
    {
        CalculatePos();
    }

    void CalculatePos()
    {
        Camera cam = mainCamera.GetComponent<Camera>();
        Vector3 relative = cam.ViewportToWorldPoint(new Vector3(U, V, 0f));
        // Only x and y come from the camera, so the object keeps its own depth.
        relative.z = transform.position.z;
        transform.position = relative;
    }
}
