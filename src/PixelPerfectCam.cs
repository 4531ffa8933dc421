using UnityEngine;

/// <summary>
/// Sizes an orthographic camera so each world pixel covers a whole number of screen pixels, then
/// snaps the camera onto that grid while following a target. The scale is the largest integer
/// factor at which the target viewport fits on the screen. Update recomputes it whenever the window
/// size changes.
/// </summary>
public class PixelPerfectCam : MonoBehaviour
{
    private Camera _camera;

    public Vector2 targetViewportSizeInPixels = new Vector2(480, 320);
    public bool lockToPixels = true;
    public float pixelsPerUnit = 32.0f;
    public GameObject followTarget;

    private float _pixelLockedPPU = 32.0f;
    private int _currentScreenWidth;
    private int _currentScreenHeight;
    private Vector2 _winSize;

    protected void Start()
    {
        _camera = GetComponent<Camera>();

        if (!_camera) 
        {
            Debug.LogWarning("No camera for pixel perfect cam to use");
        } else 
        {
            _camera.orthographic = true;
            ResizeCamToTargetSize();
        }
    }

    public void ResizeCamToTargetSize()
    {
        if (_currentScreenWidth != Screen.width || _currentScreenHeight != Screen.height)
        {
            // The smaller ratio is kept, so the whole target viewport fits. Example: 1920×1080
            // against 480×320 gives 4.0 and 3.375, and 3.375 floors to 3.
            float pixelRatioWidth = Screen.width / targetViewportSizeInPixels.x;
            float pixelRatioHeight = Screen.height / targetViewportSizeInPixels.y;

            float largestRatio = 0;

            if (pixelRatioWidth > pixelRatioHeight) 
            {
                largestRatio = pixelRatioHeight;
            } else 
            {
                largestRatio = pixelRatioWidth;
            }

            //round to the lowest int ratio 

            int roundedLargestRatio = Mathf.FloorToInt(largestRatio);

            // Screens smaller than the target viewport still get a factor of 1.
            if (roundedLargestRatio < 1) 
            {
                roundedLargestRatio = 1;
            }

            //set the correct ortho cam size and pixel info after we calc the correct pixel ratio 

            float heightHalfMeters = ((Screen.height / 2) / roundedLargestRatio) / pixelsPerUnit;

            // Screen.height/2 and the division by the int ratio are integer divisions. Example:
            // 1080 gives 540, then 540/3 = 180, and 180/32 = 5.625 units.
            _camera.orthographicSize = heightHalfMeters;

            // World-to-screen pixel scale. Example: 3 × 32 = 96 screen pixels per unit.
            _pixelLockedPPU = (roundedLargestRatio * pixelsPerUnit);
        }

        // Recording the size here stops Update from resizing again until the window changes.
        _winSize = new Vector2(Screen.width, Screen.height);
    }

    public void Update()
    {
        //if the window has resized then update my cam's size with a new orthographic 

        if (_winSize.x != Screen.width || _winSize.y != Screen.height)
        {
            ResizeCamToTargetSize();
        }

        if (_camera && followTarget) 
        {
            Vector2 followPos = new Vector2(followTarget.transform.position.x, followTarget.transform.position.y);

            // Rounding in locked-pixel units places the camera on the screen-pixel grid. Example:
            // x = 1.01 at 96 gives 96.96, which rounds to 97, so x = 97/96 ≈ 1.0104.
            float posCalcX = Mathf.Round(_pixelLockedPPU * followPos.x);
            float posCalcY = Mathf.Round(_pixelLockedPPU * followPos.y);

            _camera.transform.position = new Vector3(posCalcX / _pixelLockedPPU, posCalcY / _pixelLockedPPU, _camera.transform.position.z);
        }
    }
}
