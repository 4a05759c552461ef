using System;
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// World camera that pans by dragging, zooms by wheel or pinch, shakes, and is pushed back inside
/// hardBounds every frame.
/// </summary>
public class IsoCamera : MonoBehaviour
{
    public Camera theCamera;
    public GameObject ShakeHolder;
    public IsoCameraDraggable IsDraggableHandle;
    public GetPanBarrierHandler GetPanBarrierHandler;

    public bool Draggable = true;
    public float dragStartedStatePixelThreshold = 20.0f;

    /// <summary>
    /// Indicates weather the camera is zooming in or not. Remains true as long as the mouse wheel is being scrolled or two fingers are touching the screen.
    /// </summary>
    private bool zooming = false;

    public bool canZoom = true;
    public bool canPan = true;

    private Plane groundPlane;
    private bool startedDragging = false;
    private bool dragging = false;
    private Vector3 mouseDownScreenPos;
    private Vector3 mouseDownPos;
    private Vector3 lastDragMousePosition;
    /// <summary>
    /// Scales drag movement; it starts at 1 and is never changed here.
    /// </summary>
    private float inverseAttrition = 1.0f;
    /// <summary>
    /// The distance between the two touches in the previous frame.
    /// </summary>
    private float touchDistance;
    private bool softPanning;

    /// <summary>
    /// The min zoom value. This value represents the camera orthographic size and must obviously be positive.
    /// </summary>
    public float minZoom = 2.0f;

    /// <summary>
    /// The max zoom value. This value represents the camera orthographic size and must obviously be bigger than minZoom.
    /// </summary>
    public float maxZoom = 24.0f;

    /// <summary>
    /// The UI overlay alpha. This value determines how visible the world is becoming the further you zoom into it.
    /// </summary>
    public float UIOverlayAlpha = 0.5f;

    /// <summary>
    /// How many percent of the initia will kept after dragging ends. Set to 1 for infinite sliding, set to 0 for no sliding.
    /// </summary>
    public float initiaMultiplier = 0.8f;

    /// <summary>
    /// When will sliding cut off. The initia has to be bigger than this number when the dragging/touching ends.
    /// </summary>
    public float initiaCutOff = 0.01f;

    /// <summary>
    /// The camera's initial drag and area before sliding. The faster the user drags, the higher this value becomes and the further the camera moves for a 
    /// short time after dragging.
    /// </summary>
    private Vector3 initia = Vector3.zero;

    public float CameraTweenTime = 1.6f;
    public EaseType CameraTweenEaseType = EaseType.EaseInOutQuad;

    /// <summary>
    /// Indicates that you want to transform positions from plane to camera or from plane to world.
    /// Length from plane position to camera will be always the same.
    /// </summary>
    public bool IsPlaneHorizontal = true;

    [SerializeField] private Bounds hardBounds;
    [SerializeField] private Camera[] cameras;
    private float currentFOV;
    /// <summary>
    /// The camera pose captured in Awake; hardBounds are expressed in this frame so the bounds stay
    /// fixed in the world while the camera moves.
    /// </summary>
    private Matrix4x4 originalMatrix = Matrix4x4.identity;

    private float shakeIntensity;
    private float shakeDecay;

    /// <summary>
    /// Fired every time the user starts or stops dragging or zooming.  Passes a boolean: true if started dragging or zooming, false otherwise.
    /// </summary>
    public event Action<bool> OnDragOrZoomChange;

    public static IsoCamera Current { get; private set; }

    private void Awake()
    {
        if (theCamera == null)
        {
            // Falls back to this object's camera, then to the main camera.
            theCamera = camera ?? Camera.main;
        }

        cameras = GetComponentsInChildren<Camera>();
        // Seeds currentFOV from the main camera and copies that value onto all child cameras.
        FieldOfView = theCamera.fieldOfView;
        groundPlane = new Plane(Vector3.up, 0);

        originalMatrix = theCamera.cameraToWorldMatrix;
        // theCamera goes first; if it is also a child camera it is listed twice.
        List<Camera> cameraList = new List<Camera>() {theCamera};
        cameraList.AddRange(cameras);
        gameObject.AddComponent<CameraBackgroundUIBlur>().SetCameras(cameraList);
    }

    private void OnEnable()
    {
        Current = this;
    }

    public float FieldOfView
    {
        get { return currentFOV; }

        set
        {
            currentFOV = value;
            Array.ForEach(cameras, (a) => a.fieldOfView = value);
        }
    }

    private void Update()
    {
        if (canPan)
        {
            // User input is ignored while a hard pan tween runs; a soft pan still allows it.
            if (IsPanning() == false || softPanning == true)
            {
                float scroll = Input.GetAxis("Mouse ScrollWheel");

                if (scroll != 0.0f && Draggable)
                {
                    KillTweenAnimations();
                    // The wheel value is negated so scrolling forward lowers the field of view and
                    // zooms in.
                    addZoom(-scroll * CameraZoomFactor * 5.0f, Vector3.zero);
                }
                // zooming with touch
                if (Input.touchCount == 2 && IsDraggable)
                {
                    KillTweenAnimations();
                    // A pinch cancels any shake and any drag in progress.
                    shakeIntensity = 0.0f;
                    dragging = false;

                    // Store both touches.
                    Touch touchZero = Input.touches[0];
                    Touch touchOne = Input.touches[1];

                    // Find the midpoint between the two touches.
                    Vector2 pos = (touchZero.position + touchOne.position) / 2.0f;

                    // store the touch distance
                    float dist = Vector2.Distance(touchZero.position, touchOne.position);
                    float none;
                    Ray ray = theCamera.ScreenPointToRay(pos);
                    // The ground hit distance is used as-is; a miss returns an unchecked distance.
                    groundPlane.Raycast(ray, out none);

                    if (zooming)
                    {
                        // The offset moves the camera so the ground point under the pinch midpoint
                        // stays under the fingers while zooming.
                        Vector3 offset = mouseDownPos - ray.GetPoint(none);
                        // calculate the difference between the last touch and the current touch
                        float diff = touchDistance - dist;
                        // Fingers moving apart give a negative diff and zoom in, e.g. 40 px apart
                        // gives 40 * 0.25 * 0.1 = 1 less FOV.
                        addZoom(diff * CameraZoomFactor * 0.1f, offset);
                    }
                    else
                    {
                        // The first pinch frame only records the anchor point and distance, so no
                        // jump happens on touch down.
                        initia = Vector3.zero;
                        zooming = true;
                        mouseDownPos = ray.GetPoint(none);
                        UpdateDragOrZoomState();
                    }

                    touchDistance = dist;
                }
                else
                {
                    // When a pinch ends, the wasZooming flag lets a remaining finger continue as a
                    // drag without a new press.
                    processDrag(zooming);

                    // If the user was zooming but isn't anymore.
                    bool tmpWasZooming = zooming;
                    zooming = false;
                    if (tmpWasZooming)
                    {
                        UpdateDragOrZoomState();
                    }
                }
            }
        }

        if (shakeIntensity > 0.0f && ShakeHolder)
        {
            Vector3 pos = ShakeHolder.transform.localPosition;
            // The shake replaces the holder's local x and z each frame and leaves y alone; the
            // last offset stays once intensity reaches 0.
            pos.x = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
            pos.z = UnityEngine.Random.Range(-shakeIntensity, shakeIntensity);
            ShakeHolder.transform.localPosition = pos;
            shakeIntensity -= shakeDecay * Time.deltaTime;
        }

        UpdateBound();
        UpdateSoundListener();
    }

    private void UpdateSoundListener()
    {
        GameObject soundLiseterner = Sound.SoundListener;
        if (soundLiseterner)
        {
            // find target using current field of view
            Ray ray = theCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
            float distance;
            groundPlane.Raycast(ray, out distance);
            // The listener is pulled from the ground toward the camera by 1.5 times the FOV, so
            // zooming in brings it closer to the ground.
            distance -= FieldOfView * 1.5f;
            soundLiseterner.transform.position = ray.GetPoint(distance);
        }
    }

    /// <summary>
    /// If you need to stop sliding or a tween happening.
    /// </summary>
    public void KillTweenAnimations()
    {
        // Kills both position tweens on the transform and FOV tweens on this component.
        HOTween.Kill(theCamera.transform);
        HOTween.Kill(this);
    }

    /// <summary>
    /// If you need to stop zooming.
    /// </summary>
    public void StopZooming()
    {
        HOTween.Kill(this);
    }

    /// <summary>
    /// Processes drag from mouse.
    /// </summary>
    private void processDrag(bool waszooming)
    {
        // Mouse button 0 also stands for a single touch; two or more touches end the drag.
        if (Input.GetMouseButton(0) && Input.touchCount <= 1)
        {
            float distance;
            Ray ray = theCamera.ScreenPointToRay(Input.mousePosition);
            Vector3 screenPos = Input.mousePosition;

            // Is dragging
            if (dragging)
            {
                shakeIntensity = 0.0f;
                groundPlane.Raycast(ray, out distance);

                if (startedDragging == false)
                {
                    float startedDragDistancePixels = (screenPos - mouseDownScreenPos).magnitude;
                    // Tweens are only cut once the pointer travels beyond the pixel threshold, so
                    // a tap does not stop a running pan.
                    if (startedDragDistancePixels > dragStartedStatePixelThreshold)
                    {
                        KillTweenAnimations();
                        startedDragging = true;
                    }
                }
                // Movements of 0.1 px or less count as holding still and reset the inertia, so
                // releasing after a pause gives no slide.
                if ((screenPos - lastDragMousePosition).magnitude > 0.1f)
                {
                    lastDragMousePosition = screenPos;
                    // The camera moves by the gap between the grabbed ground point and the point
                    // now under the pointer, keeping that point under the finger.
                    Vector3 offset = mouseDownPos - ray.GetPoint(distance);
                    // Inertia is a running average that halves the old value each moved frame.
                    initia = initia * 0.5f + offset * 0.5f;
                    theCamera.transform.position += offset * inverseAttrition;
                }
                else
                {
                    initia = Vector3.zero;
                }
            }
            // Starts dragging
            else if (Input.GetMouseButtonDown(0) || waszooming)
            {
                if (IsDraggable)
                {
                    shakeIntensity = 0.0f;
                    initia = Vector3.zero;
                    startedDragging = false;
                    dragging = true;
                    groundPlane.Raycast(ray, out distance);
                    mouseDownScreenPos = screenPos;
                    lastDragMousePosition = screenPos;
                    mouseDownPos = ray.GetPoint(distance);
                    UpdateDragOrZoomState();
                }
            }
        }
        // Is not dragging
        else
        {
            StopDragging();
        }
    }

    /// <summary>
    /// Stop dragging.
    /// </summary>
    public void StopDragging()
    {
        startedDragging = false;
        dragging = false;
        // Inertia is applied once on release, scaled by initiaMultiplier; StopDragging runs every
        // frame without input, so each frame it shrinks by that factor again, e.g. 0.8, 0.64,
        // 0.512, until it drops under the cutoff.
        initia = initia * initiaMultiplier;

        if (initia.magnitude > initiaCutOff)
        {
            theCamera.transform.position += initia;
        }
        UpdateDragOrZoomState();
    }

    /// <summary>
    /// Calls the related event for the observer.
    /// </summary>
    private void UpdateDragOrZoomState()
    {
        if (OnDragOrZoomChange != null)
        {
            // Reports true while dragging even before the threshold is passed, unlike
            // IsDraggingOrZooming.
            OnDragOrZoomChange(dragging || zooming);
        }
    }

    /// <summary>
    /// Indicates weather you are currently dragging or zooming in any way.
    /// </summary>
    public bool IsDraggingOrZooming
    {
        get { return (dragging && startedDragging) || zooming; }
    }

    /// <summary>
    /// Determines if the camera has initia (sliding). The initia has to be higher than the cutoff and the camera is draggable for this to work.
    /// </summary>
    public bool HasInitia
    {
        get { return initia.magnitude > initiaCutOff; }
    }

    /// <summary>
    /// Return true if camera can be dragged or zoomed.
    /// </summary>
    private bool IsDraggable
    {
        get
        {
            // A custom handle, when set, replaces the UI touch-block check.
            return Draggable && (this.IsDraggableHandle == null ? ! RootUI.IsTouchBlockedByUI(true) : IsDraggableHandle());
        }
    }
	
    /// <summary>
    /// The CameraZoomFactor is a constant that is used for zooming with the mouse wheel or with two fingers.
    /// The higher this value, the faster the camera zooms when using the mouse wheel or two fingers.
    /// </summary>
    private const float CameraZoomFactor = 0.25f;

    /// <summary>
    ///used to zoom the camera 
    /// </summary>
    /// <param name="amountToAdd">Amount to add.</param>
    public void addZoom(float amountToAdd, Vector3 positionOffset)
    {
        float newFov = currentFOV;
        newFov += amountToAdd;
        // The value is clamped between minZoom and maxZoom and applied as a field of view.
        newFov = Mathf.Clamp(newFov, minZoom, maxZoom);
        FieldOfView = newFov;
        theCamera.transform.position += positionOffset;
    }

    /// <summary>
    /// Corners of the view and of hardBounds, in world space and in camera space, used to measure
    /// how far the view leaves the bounds.
    /// </summary>
    private struct CameraCorners
    {
        public Vector3 bottomLeftFrustumWorld;
        public Vector3 topRightFrustumWorld;
        public Vector3 leftFrustumWorld;

        public Vector3 bottomLeftBoundWorld;
        public Vector3 topRightBoundWorld;

        public Vector3 bottomLeftFrustumScreen;
        public Vector3 topRightFrustumScreen;

        public Vector3 bottomLeftBoundScreen;
        public Vector3 topRightBoundScreen;

        public CameraCorners(Camera camera, Matrix4x4 cameraBindposeMatrix, Bounds bounds)
        {
            bottomLeftFrustumWorld = ViewportOnBound(camera, cameraBindposeMatrix, bounds, new Vector3(0.0f, 0.0f, 1.0f));
            topRightFrustumWorld = ViewportOnBound(camera, cameraBindposeMatrix, bounds, new Vector3(1.0f, 1.0f, 1.0f));
            leftFrustumWorld = ViewportOnBound(camera, cameraBindposeMatrix, bounds, new Vector3(-0.5f, 1.0f, 1.0f));

            bottomLeftBoundWorld = cameraBindposeMatrix.MultiplyPoint(bounds.min);
            topRightBoundWorld = cameraBindposeMatrix.MultiplyPoint(bounds.max);

            bottomLeftFrustumScreen = camera.worldToCameraMatrix.MultiplyPoint(bottomLeftFrustumWorld);
            topRightFrustumScreen = camera.worldToCameraMatrix.MultiplyPoint(topRightFrustumWorld);

            bottomLeftBoundScreen = camera.worldToCameraMatrix.MultiplyPoint(bottomLeftBoundWorld);
            topRightBoundScreen = camera.worldToCameraMatrix.MultiplyPoint(topRightBoundWorld);
        }

        private static Vector3 ViewportOnBound(Camera camera, Matrix4x4 cameraBindposeMatrix, Bounds bounds, Vector3 point)
        {
            // Viewport corners are projected onto a plane through the bounds centre facing the
            // camera, so they compare with the bounds at the same depth.
            var plane = new Plane(camera.transform.forward, cameraBindposeMatrix.MultiplyPoint(bounds.center));
            var ray = camera.ViewportPointToRay(point);
            float distance;
            plane.Raycast(ray, out distance);
            return ray.GetPoint(distance);
        }
    }

    private void OnDrawGizmos()
    {
        // Outside play mode the gizmo follows the live camera; in play it stays at the pose
        // captured in Awake.
        Gizmos.matrix = Application.isPlaying ? originalMatrix : camera.cameraToWorldMatrix;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(hardBounds.center, hardBounds.size);
    }

    public void UpdateBound()
    {
        // Vertical correction runs first; the horizontal pass then measures the corners again
        // after that move.
        UpdateVerticalBound();
        UpdateHorizontalBound();
    }

    public void DoNothing()
    {

    }

    public void SetHardBounds(Bounds b)
    {
        hardBounds = b;
    }

    private void UpdateHorizontalBound()
    {
        var cornersInfo = new CameraCorners(camera, originalMatrix, hardBounds);

        var totalHorizontalCorrection = 0.0f;

        // A negative value means the view's right edge passes the bounds' right edge.
        var topCorrection = cornersInfo.topRightBoundScreen.x - cornersInfo.topRightFrustumScreen.x;
        if (topCorrection < 0)
        {
            totalHorizontalCorrection += topCorrection;
        }

        // The bottom check includes the right correction already made, so the left edge wins when
        // the view is wider than the bounds.
        var bottomCorrection = (totalHorizontalCorrection + cornersInfo.bottomLeftFrustumScreen.x - cornersInfo.bottomLeftBoundScreen.x);
        if (bottomCorrection < 0)
        {
            totalHorizontalCorrection -= bottomCorrection;
        }

        theCamera.transform.Translate(totalHorizontalCorrection, 0.0f, 0.0f, Space.Self);
    }

    private void UpdateVerticalBound()
    {
        var cornersInfo = new CameraCorners(camera, originalMatrix, hardBounds);
        var flatForward = GetFlatForward();

        float verticalCorrection = 0.0f;
        var topCorrection = cornersInfo.topRightBoundScreen.y - cornersInfo.topRightFrustumScreen.y;
        if (topCorrection < 0)
        {
            // The camera moves along the flattened forward until the top frustum plane meets the
            // bounds corner.
            verticalCorrection = -DistanceFromCameraPlane(EPlane.Top, cornersInfo.topRightBoundWorld);
        }

        var bottomCorrection = cornersInfo.bottomLeftFrustumScreen.y - cornersInfo.bottomLeftBoundScreen.y;
        if (bottomCorrection < 0)
        {
            // If both edges are out, the bottom correction overwrites the top one.
            verticalCorrection = -DistanceFromCameraPlane(EPlane.Bottom, cornersInfo.bottomLeftBoundWorld);
        }

        theCamera.transform.Translate(flatForward * verticalCorrection, Space.World);
    }

    private Vector3 GetFlatForward()
    {
        var flatForward = theCamera.transform.forward;
        flatForward.y = 0;
        flatForward.Normalize();
        return flatForward;
    }

    private enum EPlane
    {
        /// <summary>
        /// Values are indices into CalculateFrustumPlanes, which orders planes left, right, bottom,
        /// top, near, far.
        /// </summary>
        Bottom = 2,
        Top = 3,
    }

    private float DistanceFromCameraPlane(EPlane plane, Vector3 worldPoint)
    {
        var flatForward = theCamera.transform.forward;
        flatForward.y = 0.0f;
        flatForward.Normalize();

        var cameraPlane = GeometryUtility.CalculateFrustumPlanes(theCamera)[(int)plane];
        var ray = new Ray(worldPoint, flatForward);
        float distance;
        cameraPlane.Raycast(ray, out distance);

        return distance;
    }

    public bool IsPanning()
    {
        // Only position tweens on the camera transform count as panning; FOV tweens do not.
        return HOTween.IsTweening(theCamera.transform);
    }

    public void SoftPanToPositionWithScreenOffset(Vector2 worldPos, Vector2 screenOffset, float overSeconds = -1.0f, TweenParms tweenParams = null)
    {
        softPanning = true;

        var cameraCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        // The ground offset of the screen offset is added so the target appears at that screen
        // offset rather than at the centre.
        var deltaWorldPos = TileViewUtils.GetGroundPointFromScreen(theCamera, cameraCenter) -
                            TileViewUtils.GetGroundPointFromScreen(theCamera, cameraCenter + screenOffset);

        PanToPosition(worldPos.x + deltaWorldPos.x, worldPos.y + deltaWorldPos.y, overSeconds, tweenParams);
    }

    public void SoftPanToPosition(float targetX, float targetY, float overSeconds = -1.0f, TweenParms tweenParams = null)
    {
        softPanning = true;
        PanToPosition(targetX, targetY, overSeconds, tweenParams);
    }

    public void HardPanToPosition(float targetX, float targetY, float overSeconds = -1.0f, TweenParms tweenParams = null)
    {
        softPanning = false;
        PanToPosition(targetX, targetY, overSeconds, tweenParams);
    }

    public void PanToPosition(float targetX, float targetY, float overSeconds = -1.0f, TweenParms tweenParams = null)
    {
        if (theCamera == null)
        {
            return;
        }

        Vector3 targetPosition;
        if (IsPlaneHorizontal)
        {
            Vector3 centerInGround = GetCameraCenterInGround();
            // Pan targets are ground x and z; the camera moves by the same delta, keeping its
            // height and angle.
            Vector3 delta = new Vector3(targetX, 0, targetY) - centerInGround;
            targetPosition = theCamera.transform.position + delta;
        }
        else
        {
            targetPosition = new Vector3(targetX, targetY, theCamera.transform.position.z);
        }

        HOTween.Kill(theCamera.transform);
        var tweenTime = overSeconds > 0.0f ? overSeconds : CameraTweenTime;

        if (tweenParams == null)
        {
            tweenParams = new TweenParms();
            tweenParams.Ease(CameraTweenEaseType);
        }
        // The bounds are enforced on every tween step as well as in Update.
        tweenParams.OnUpdate(UpdateBound);
        tweenParams.Prop("position", targetPosition);

        // Zero seconds jumps at once; a negative value tweens over CameraTweenTime.
        if (overSeconds != 0.0f)
        {
            HOTween.To(theCamera.transform, tweenTime, tweenParams);
        }
        else
        {
            theCamera.transform.position = targetPosition;
        }
    }

    public Vector3 GetCameraCenterInGround()
    {
        float distance;
        Ray ray = theCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f));
        groundPlane.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    public Vector3 GetGroundPositionFromViewport(Vector3 viewport)
    {
        float distance;
        Ray ray = theCamera.ViewportPointToRay(viewport);
        groundPlane.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    /// <summary>
    /// Shake the camera at the intensity for the time.
    /// </summary>
    /// <param name="intensity"></param>
    /// <param name="time"></param>
    public void Shake(float intensity, float time)
    {
        // A weaker shake never cuts a stronger one; the decay is set so intensity reaches 0 after
        // the given time, e.g. 2 over 0.5 s decays 4 per second.
        if (shakeIntensity < intensity)
        {
            shakeIntensity = intensity;
            shakeDecay = intensity / time;
        }
    }

    public TweenParms AnimateFOV(float fov, float time, TweenParms tweenParams = null)
    {
        HOTween.Kill(this);

        if (tweenParams == null)
        {
            tweenParams = new TweenParms();
            tweenParams.Ease(CameraTweenEaseType);
        }
        tweenParams.Prop("FieldOfView", fov);

        HOTween.To(this, time, tweenParams);

        return tweenParams;
    }

    public void AnimateFromFOVPercent(float startingFovPercent, float time)
    {
        var destFov = FieldOfView;
        // Jumps to the given fraction of the zoom range and tweens back to the current FOV.
        FieldOfView = Mathf.Lerp(minZoom, maxZoom, startingFovPercent);
        AnimateFOV(destFov, time);
    }

    public float GetCurrentZoom()
    {
        if (theCamera)
        {
            // Returns the orthographic size, not the FOV this class changes.
            return theCamera.orthographicSize;
        }

        return minZoom;
    }

    public Vector2 GetCurrentPan()
    {
        Vector3 centerInGround = GetCameraCenterInGround();
        return new Vector2(centerInGround.x, centerInGround.z);
    }
}
