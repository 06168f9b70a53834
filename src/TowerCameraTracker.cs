/*
 * In LateUpdate, after objects have moved, the script sizes an orthographic camera so both points
 * fit vertically with margin, centers it between them and holds it at pointA's x plus
 * horizontalOffset.
 */
using UnityEngine;

public class TowerCameraTracker : MonoBehaviour
{
    public Transform pointA;       
    public Transform pointB;       
    public float horizontalOffset; 
    public float verticalMargin = 2f; 

    private Camera cam;

    void Start()
    {
        cam = GetComponent<Camera>();

        // Only logs the problem; LateUpdate still runs and sets orthographicSize.
        if (!cam.orthographic)
        {
            Debug.LogError("Camera must be orthographic for this script.");
        }
    }

    void LateUpdate()
    {

        float verticalDistance = Mathf.Abs(pointB.position.y - pointA.position.y);


        // With pointA at y 0 and pointB at y 10: half the distance is 5, plus a margin of 2 gives
        // size 7, a view 14 units tall.
        cam.orthographicSize = (verticalDistance / 2f) + verticalMargin;


        float centerY = (pointA.position.y + pointB.position.y) / 2f;

        transform.position = new Vector3(
            pointA.position.x + horizontalOffset,
            centerY,
            transform.position.z 
        );
    }
}
