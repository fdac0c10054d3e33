/*
 * Lets the mouse drag an object along its own right axis. The pointer is projected onto a plane
 * through the object facing the camera ray, and only the drag component along that axis moves it.
 * Touching a Wall-tagged trigger stops the drag until the next press.
 */
using UnityEngine;

public class MouseMoveObject : MonoBehaviour {

    private bool isMove = false;
    private Vector3 lastPosition;
    private Vector3 lastPositionPicking;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Wall")
        {
            isMove = false;
        }
    }

    void OnMouseDown()
    {
        lastPosition = transform.position;

        Vector3 v3PosPicking = Vector3.zero;
        GetPositionOnPlaneTranslate(out v3PosPicking);


        lastPositionPicking = v3PosPicking;

        isMove = true;
    }

    void OnMouseDrag()
    {
        if (isMove)
        {
            Vector3 actual;

            GetPositionOnPlaneTranslate(out actual);
            Vector3 diff = actual - lastPositionPicking;

            Vector3 project;
            Vector3 orgX = gameObject.transform.right;

            // Projection keeps only movement along the right axis. Its magnitude is never
            // negative, so the dot-product sign restores the direction.
            project = Vector3.Project(diff, orgX);
            float dist = project.magnitude;

            float sign = 1.0f;
            if (Vector3.Dot(orgX, project) < 0.0f)
                sign = -1.0f;

            transform.position = lastPosition + orgX * dist * sign;
        }
    }

    void GetPositionOnPlane(Plane planeTranslate, Ray rayPicking, out Vector3 v3PosPickingTranslate)
    {
        float denumerator = 0.0f;
        planeTranslate.Raycast(rayPicking, out denumerator);
        v3PosPickingTranslate = rayPicking.GetPoint(denumerator);
    }

    void GetPositionOnPlaneTranslate(out Vector3 v3PosPickingTranslate)
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        Vector3 v3PlanePos = transform.position;
        // The normal points opposite the ray, so the ray always meets the plane.
        Vector3 v3PlaneNormal = ray.direction * -1;
        Plane planeTranslate = new Plane(v3PlaneNormal, v3PlanePos);
        Ray rayPicking = ray;
        GetPositionOnPlane(planeTranslate, rayPicking, out v3PosPickingTranslate);
        
    }
}
