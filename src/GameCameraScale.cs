/*
 * Sets the main orthographic camera size from the saved zoom setting and from pinch scaling. Each
 * size change is clamped, passed on to the player camera, and written back to Data.zoom after the
 * end of the frame.
 */
using UnityEngine;
using System.Collections;

public class GameCameraScale : MonoBehaviour {

    private const float INTERFACE_SIZE = 0.11f;
    public const int CAMERA_SCALE_MIN_ZOOM = 30;
    public const int CAMERA_SCALE_MAX_ZOOM = 140;

    public PlayerCamera playerCamera;
    private RotationControls rotationControls;

    public float cameraScaleMaxZoom { get; set; }
    public float cameraScaleMinZoom { get; set; }

    void Awake () {
        // Size is sqrt(zoom value × height / width). For 1080x1920 the limits are sqrt(30 × 1.778)
        // ≈ 7.30 and sqrt(140 × 1.778) ≈ 15.78.
        cameraScaleMinZoom = Mathf.Sqrt((float)CAMERA_SCALE_MIN_ZOOM * Screen.height / Screen.width);
        cameraScaleMaxZoom = Mathf.Sqrt((float)CAMERA_SCALE_MAX_ZOOM * Screen.height / Screen.width);

        rotationControls = GetComponent<RotationControls>();

        setSettingsSize();
    }

    private void setSettingsSize()
    {
        // Data.zoom 1 maps to the value 30 and the smallest size; Data.zoom 0 maps to 140 and the
        // largest size.
        Camera.main.orthographicSize = Mathf.Sqrt((CAMERA_SCALE_MIN_ZOOM + (CAMERA_SCALE_MAX_ZOOM - CAMERA_SCALE_MIN_ZOOM) * (1 - Data.zoom)) * Screen.height / Screen.width);
        checkZoomLimits();
    }

    private void checkZoomLimits()
    {
        if (Camera.main.orthographicSize > cameraScaleMaxZoom)
        {
            Camera.main.orthographicSize = cameraScaleMaxZoom;
        }
        if (Camera.main.orthographicSize < cameraScaleMinZoom)
        {
            Camera.main.orthographicSize = cameraScaleMinZoom;
        }
    }

    void Update()
    {
        if (rotationControls.scaling)
        {
            // A coroutine is started on each frame while scaling is true.
            StartCoroutine(update2());
        }
    }

    IEnumerator update2()
    {
        yield return new WaitForEndOfFrame();
        // A positive scale shrinks the size, which zooms in.
        Camera.main.orthographicSize /= (1f + rotationControls.scale);
        checkZoomLimits();
        playerCamera.zoomChanged();

        // Inverts the size formula: Data.zoom = 1 - (size² × width / height - 30) / 110, so the
        // stored setting matches the clamped size.
        Data.zoom = -((Mathf.Pow(Camera.main.orthographicSize, 2f) * Screen.width / Screen.height - CAMERA_SCALE_MIN_ZOOM) / (CAMERA_SCALE_MAX_ZOOM - CAMERA_SCALE_MIN_ZOOM) - 1);
    }

    public void assignCameraPlayer()
    {
        playerCamera = FindObjectOfType<PlayerCamera>();
    }

    public void zoomChanged()
    {
        StartCoroutine(zoomChanged2());
    }

    IEnumerator zoomChanged2()
    {
        yield return new WaitForEndOfFrame();
        setSettingsSize();
        checkZoomLimits();
        playerCamera.zoomChanged();
    }
}
