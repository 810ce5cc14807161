/*
 * Orbits a camera around a target. The scroll wheel sets a clamped distance, and dragging with the
 * right mouse button rotates the view. Update changes the zoom and rotation first, then
 * PlaceCamera places the camera along its new backward direction. A ray cast back from the target
 * stops the camera at the first collider in the way.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField]
    private Camera cam;

    [SerializeField]
    private Transform target;

    private Vector3 previousPosition;

    private float zoomSpeed = 0.3f;
    private float zoom;

    private void Awake()
    {
        zoom = 1.0f;
    }

    private void Update()
    {
        // A positive wheel value shortens the distance. The result is then clamped to 0.5–5.5
        // units.
        zoom -= Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
        if (zoom > 5.5f)
        {
            zoom = 5.5f;
        }
        if (zoom < 0.5f)
        {
            zoom = 0.5f;
        }

        if (Input.GetMouseButtonDown(1))
        {
            // The viewport point is stored on the press frame, so the first drag frame measures
            // movement from here and not from an old position.
            previousPosition = cam.ScreenToViewportPoint(Input.mousePosition);
        }

        if (Input.GetMouseButton(1))
        {
            Vector3 direction = previousPosition - cam.ScreenToViewportPoint(Input.mousePosition);

            // Viewport units run 0–1 across the screen, so a drag across the full height tilts the
            // camera 180 degrees. The yaw turns around world up, which keeps the horizon level.
            cam.transform.Rotate(Vector3.right, direction.y * 180);
            cam.transform.Rotate(Vector3.up, -direction.x * 180, Space.World);

            // Pitch read back from eulerAngles lies in 0–360, so a value above 270 means tilted
            // upward. Both that case and anything below 10 are snapped to 10 degrees.
            if (cam.transform.eulerAngles.x < 10 || cam.transform.eulerAngles.x > 270)
            {
                cam.transform.eulerAngles = new Vector3(10, cam.transform.eulerAngles.y, cam.transform.eulerAngles.z);
            }

            previousPosition = cam.ScreenToViewportPoint(Input.mousePosition);
        }

        PlaceCamera();
    }

    private void PlaceCamera()
    {
        RaycastHit hit;
        // NameToLayer returns a layer index; its bit is cleared so the ray tests every other layer.
        LayerMask mask = ~(1 << LayerMask.NameToLayer("Ignore Raycast"));
        // The ray is only zoom units long, so only an obstacle nearer than the wanted distance
        // moves the camera in to the hit point.
        if (Physics.Raycast(target.position, -cam.transform.forward, out hit, zoom, mask))
        {
            cam.transform.position = hit.point;
        }
        else
        {
            cam.transform.position = target.position - cam.transform.forward * zoom;
        }
    }
}
