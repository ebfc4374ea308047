/*
 * Draws a straight laser line with the attached LineRenderer. Start collapses both ends to the
 * origin, ShootLaserFromTargetPosition sets the start and end points and shows the line, and
 * StopLaser hides it.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LaserScript : MonoBehaviour
{
    public float laserWidth = 0.1f;
    public float laserMaxLength = 5f;

    LineRenderer laserLineRenderer;
    [SerializeField]
    private float len;
  

    void Start()
    {
        laserLineRenderer = GetComponent<LineRenderer>();
        Vector3[] initLaserPositions = new Vector3[2] { Vector3.zero, Vector3.zero };
        laserLineRenderer.SetPositions(initLaserPositions);
        laserLineRenderer.SetWidth(laserWidth, laserWidth);
    }

    public void ShootLaserFromTargetPosition(Vector3 targetPosition, Vector3 direction, float length)
    {
        len = length;
        Ray ray = new Ray(targetPosition, direction.normalized);

        RaycastHit hit;
        // Without a hit, the end point lies the full length along the normalised direction. For
        // example, start (0,0,0), direction (2,0,0) and length 5 give (5,0,0).
        Vector3 endPosition = targetPosition + (length * direction.normalized);

        // This is a 3D physics raycast, so only 3D colliders can shorten the line to the hit
        // point.
        if (Physics.Raycast(ray, out hit, length))
        {
            endPosition = hit.point;
        }

        laserLineRenderer.SetPosition(0, targetPosition);
        laserLineRenderer.SetPosition(1, endPosition);
        laserLineRenderer.enabled = true;
    }

    public void StopLaser()
    {
        laserLineRenderer.enabled = false;
    }
}
