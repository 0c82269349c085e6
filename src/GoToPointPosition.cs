/*
 * Walks the first-person character toward a point chosen by a double tap or double click. A camera
 * ray through the pointer, ignoring one layer, places a "MarkerPosition" marker and makes it
 * smoothLookAt's target. While isGoToPoint is set, LateUpdate feeds a forward direction, rotated
 * by this object's rotation, into arcCharacterMotor. FixedUpdate samples the character's position
 * every timeReadSpeed seconds and calls Stop when it has barely moved; Stop clears the motion and
 * removes the marker. Handlers for dialogs, browsers, camera animation and 3D manipulation switch
 * the component off, and OnChangeInput chooses touch or mouse detection.
 */
using UnityEngine;

public class GoToPointPosition : MonoBehaviour {

    /// <summary>
    /// While true, LateUpdate sets the motor direction every frame. CreateDirectionObject sets it,
    /// and Stop and the mode handlers clear it.
    /// </summary>
    public bool isGoToPoint;
    public Transform FPC_Transform;

    /// <summary>
    /// layerMaskNotGoToPoint is a layer index, not a mask: the raycasts use ~(1 &lt;&lt; index), so
    /// with 8 they hit every layer except layer 8.
    /// </summary>
    [Space(10)]
    public int layerMaskNotGoToPoint = 8;

    public float normalSpeed = 10;
    [Space(10)]       

    public SmoothLookAtMoving smoothLookAt;
    public ArcCharacterMotor arcCharacterMotor;
    /// <summary>
    /// minSpeedDelta is a per-axis distance. Movement below it on all three axes over one sampling
    /// window counts as stuck.
    /// </summary>
    [Space(10)]
    public float minSpeedDelta;
    public Vector3 lastPosition;
    public Vector3 deltaVector3;
    public bool startReadSpeed = false;

    /// <summary>
    /// timeReadSpeed is both the double-tap window and the stuck-check period. It stays 1 until
    /// OnChangeInput sets it from the input mode.
    /// </summary>
    [Header("Touches part")]
    private float timeReadSpeed = 1.0f;
    public float timeReadSpeedMultitouch = 1.0f;
    public float timeReadSpeedMouseClick = 0.2f;
    public float timeDoubleTap = 1f;
    /// <summary>
    /// Countdown for the pending first tap or click. Setting it to -1 makes any pending tap expire
    /// on the next timer update.
    /// </summary>
    private float _timeDoubleTap;

    
    /// <summary>
    /// The second tap must come from the same finger as the first one.
    /// </summary>
    private int firstTapFingerID = 0;
    /// <summary>
    /// True after a first tap or click while the second is awaited. Touch and mouse paths share it.
    /// </summary>
    private bool isOneFingerTouch = false;
    private float timeSpeed;


    private bool isTouchMode = false;

    /// <summary>
    /// At most one marker exists, because CreateDirectionObject destroys the old one before
    /// creating another.
    /// </summary>
    private GameObject directionObject;
    private Vector3 directionVector;

    public int touchLayer;
    public Rect touchRect;

    private bool userManipulation3DMode;

    /// <summary>
    /// Registers the whole screen as this component's touch rectangle with Controllers and passes
    /// the current enabled flag, so it must run after enabled changes.
    /// </summary>
    private void UpdateToucheZone()
    {
        touchRect = new Rect(0, 0, Screen.width, Screen.height);
        Controllers.UpdateSpecialRectangles(touchLayer, enabled, touchRect, "GoToPointPosition");
    }


    /// <summary>
    /// Only the first touch is read. Its first Began opens the window; a second Began from the same
    /// finger before the window runs out raycasts from that screen point and places the marker.
    /// </summary>
    public void OnTouchElement(Touch[] touches)
    {
        if (!enabled)
            return;                

        if (touches.Length > 0)      
        {
            var t = touches[0];                        

            if(!isOneFingerTouch)
            {
                if (t.phase == TouchPhase.Began)
                {
                    firstTapFingerID = t.fingerId;
                    _timeDoubleTap = timeReadSpeed;
                    isOneFingerTouch = true;
                }
            }
            else
            {
                if (_timeDoubleTap > 0 && t.fingerId == firstTapFingerID && t.phase == TouchPhase.Began)
                {
                    isOneFingerTouch = false;
                    _timeDoubleTap = timeReadSpeed;

                    
                    Ray ray = Camera.main.ScreenPointToRay(t.position);                    
                    RaycastHit raycastHit = new RaycastHit();
                    if (Physics.Raycast(ray, out raycastHit, 10000, ~(1 << layerMaskNotGoToPoint)))
                    {
                        CreateDirectionObject(raycastHit.point);
                       
                        // Prints the name of the hit object to the debug console.
                        GUI_DebugConsole.Print(raycastHit.collider.gameObject.name);


                    }
                }
            }

        }

        // After a successful double tap the flag is already false, so this countdown only runs
        // while a first tap is pending.
        if (isOneFingerTouch)
        {
            if (_timeDoubleTap <= 0)
            {                
                isOneFingerTouch = false;
                _timeDoubleTap = timeReadSpeed;
            }
            else
                _timeDoubleTap -= Time.deltaTime;
        }

    }

    /// <summary>
    /// Keeps the double-tap window counting down when no finger is on the screen, so a lone tap
    /// still expires.
    /// </summary>
    public void OnNoTouches()
    {
        if (!enabled)
            return;

        if (isOneFingerTouch)
        {
            if (_timeDoubleTap <= 0)
            {
                isOneFingerTouch = false;
                _timeDoubleTap = timeReadSpeed;
            }
            else
                _timeDoubleTap -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Any mode other than None disables the component. If it was running, the current walk is also
    /// stopped and the marker removed.
    /// </summary>
    public void OnSetUserManipulation3DModel(UserModeInput userModeInput)
    {
        if (userModeInput != UserModeInput.None)
        {
            if (enabled)
            {
                ActionDestroyObject();
                isGoToPoint = false;
                arcCharacterMotor.inputMoveDirection = Vector3.zero;
            }

            isGoToPoint = false;
            startReadSpeed = false;
            // Any half-finished double tap is dropped.
            _timeDoubleTap = -1;
            enabled = false;
        }
        else
        {
            isGoToPoint = false;
            startReadSpeed = false;
            _timeDoubleTap = -1;
            enabled = true;
        }

    }

    public void OnSetAnimateCamera(bool state)
    {
        enabled = !state;
    }

    public void OnSetShowFBXImporterBrowser(bool state)
    {
        enabled = !state;
    }

    public void OnSetLangFloatPanel(bool state)
    {
        enabled = !state;
    }
    

    /// <summary>
    /// None leaves timeReadSpeed at its previous value.
    /// </summary>
    public void OnChangeInput(ControllersScreenMode controllersMode)
    {
        switch (controllersMode)
        {
            case ControllersScreenMode.MouseCursorAndKeyBoard:
                {
                    timeReadSpeed = timeReadSpeedMouseClick;
                    isTouchMode = false;
                    break;
                }
            case ControllersScreenMode.OneTouch:
                {
                    timeReadSpeed = timeReadSpeedMultitouch;
                    isTouchMode = true;
                    break;
                }
            case ControllersScreenMode.MultiTouch:
                {
                    timeReadSpeed = timeReadSpeedMultitouch;
                    isTouchMode = true;
                    break;
                }
            case ControllersScreenMode.None:
                {
                    isTouchMode = false;
                    break;
                }
        }
    }


    /// <summary>
    /// enabled is set before UpdateToucheZone so Controllers receives the new state.
    /// </summary>
    public void OnShowHideExitDialog(bool state)
    {
        enabled = !state;
        UpdateToucheZone();
    }

    public void OnSetShowHideDonateDialog(bool state)
    {
        enabled = !state;
        UpdateToucheZone();
    }

    /// <summary>
    /// SelfDestroy calls this when the player reaches the marker's trigger.
    /// </summary>
    public void Stop()
    {        
        isGoToPoint = false;
        arcCharacterMotor.inputMoveDirection = Vector3.zero;

        ActionDestroyObject();
    }

    // Use this for initialization
    private void Start () {

        // With normalSpeed = 10, the vector (0,0,10) is normalised to (0,0,1) and scaled by
        // min(1,10)² = 1, giving (0,0,1). With 0.5 it becomes (0,0,1)·0.25. Any magnitude of at
        // least 1 gives unit forward.
        _timeDoubleTap = timeDoubleTap;

        directionVector = new Vector3(0, 0, normalSpeed);
        float magnitude = directionVector.magnitude;
        directionVector = directionVector / magnitude;
        magnitude = Mathf.Min(1, magnitude);
        magnitude *= magnitude;
        directionVector = directionVector * magnitude;
    }

    /// <summary>
    /// In touch mode taps arrive through OnTouchElement, so only the timer runs here. In mouse mode
    /// clicks are polled directly.
    /// </summary>
    void LateUpdate() {

        if (isTouchMode)
        {
            UpdateDoubleTapTimer();
        }
        else
        {

            UpdateMouseDoubleClick();

        }        

        if (isGoToPoint)
        {
            // The local forward direction is turned into world space by this object's current
            // rotation.
            arcCharacterMotor.inputMoveDirection = transform.rotation * directionVector;
        }

    }

    /// <summary>
    /// The first step of a walk records the position; after that, every timeReadSpeed seconds the
    /// displacement is checked. For example, with minSpeedDelta 0.1, a move of (0.05, 0, 0.02) in
    /// one window stops the walk.
    /// </summary>
    void FixedUpdate() {

        if (isGoToPoint)
        {
            if (!startReadSpeed)
            {
                startReadSpeed = true;
                lastPosition = FPC_Transform.position;
                timeSpeed = timeReadSpeed;
            }
            else
            {
                if(timeSpeed>0)
                {
                    timeSpeed -= Time.deltaTime;
                }
                else
                {
                    timeSpeed = timeReadSpeed;

                    deltaVector3 = FPC_Transform.position - lastPosition;
                    if (Mathf.Abs(deltaVector3.x) < minSpeedDelta && Mathf.Abs(deltaVector3.y) < minSpeedDelta && Mathf.Abs(deltaVector3.z) < minSpeedDelta)
                    {
                        Stop();
                    }

                    lastPosition = FPC_Transform.position;
                }
            }
        }
    }

    /// <summary>
    /// The marker prefab is loaded from Resources each time. smoothLookAt is turned off while its
    /// target is swapped and then on again, which also re-enables it after ActionDestroyObject
    /// turned it off.
    /// </summary>
    private void OnceCreate(Vector3 position)
    {
        directionObject = Instantiate(Resources.Load("MarkerPosition")) as GameObject;
        directionObject.transform.position = position;
        smoothLookAt.enabled = false;
        smoothLookAt.target = directionObject.transform;
        smoothLookAt.enabled = true; 
    }

    /// <summary>
    /// When a marker already exists, startReadSpeed is cleared so stuck detection restarts from the
    /// current position instead of the old walk's sample.
    /// </summary>
    private void CreateDirectionObject(Vector3 position)
    {
        if(directionObject==null)
        {
            OnceCreate(position);
            isGoToPoint = true;
        }
        else
        {
            isGoToPoint = false;
            startReadSpeed = false;
            Object.Destroy(directionObject);
              
            OnceCreate(position);
            isGoToPoint = true;
        }
    }

    /// <summary>
    /// Look-at is turned off even when no marker exists.
    /// </summary>
    private void ActionDestroyObject()
    {
        smoothLookAt.enabled = false;

        if (directionObject != null)
        {
            Object.DestroyObject(directionObject);
        }
    }

    private void UpdateDoubleTapTimer()
    {
        if (isOneFingerTouch)
        {
            if (_timeDoubleTap <= 0)
            {
                isOneFingerTouch = false;
                _timeDoubleTap = timeReadSpeed;
            }
            else
                _timeDoubleTap -= Time.deltaTime;
        }
    }

    /// <summary>
    /// The first left-button release opens the window, and a second release before it expires
    /// raycasts from the mouse position and places the marker.
    /// </summary>
    private void UpdateMouseDoubleClick()
    { 
        if (Input.GetMouseButtonUp(0))
        {           
            if (!isOneFingerTouch)
            {
                _timeDoubleTap = timeReadSpeed;
                isOneFingerTouch = true;
            }
            else
            {
                if (_timeDoubleTap > 0 && Input.GetMouseButtonUp(0))
                {
                    isOneFingerTouch = false;
                    _timeDoubleTap = timeReadSpeed;
                    
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit raycastHit = new RaycastHit();
                    if (Physics.Raycast(ray, out raycastHit, 10000, ~(1 << layerMaskNotGoToPoint)))
                    {
                        CreateDirectionObject(raycastHit.point);
                    }
                }
            }            
        } //  if(Input.GetMouseButtonUp(0))

        if(isOneFingerTouch)
        {
            if (_timeDoubleTap <= 0)
            {
                isOneFingerTouch = false;
                _timeDoubleTap = timeReadSpeed;
            }
            else
                _timeDoubleTap -= Time.deltaTime;
        }
    }
}
