/*
 * Lets the user pick imported 3D models whose root object carries tagRootObject, then move,
 * rotate, scale, recolor, hide or make non-colliding their child parts, using touch callbacks or
 * mouse polling in Update. A pick casts a ray on layerFbxSubObject, and the hit child's root is
 * added to listImportObjects together with a snapshot of every child's material; deselection
 * restores those snapshots. Modes arrive through OnSetUserManipulation3DModel and leave through
 * SendSetUserManipulation3DModel, which stores the mode locally before forwarding it to
 * Controllers. Visibility, collision and paint changes are pushed on a history stack that
 * ActionUndo pops. Colliders the user disabled are briefly re-enabled around each raycast so those
 * parts can still be picked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUI_User3DModelControl : MonoBehaviour
{
    //--------progects-------

    public bool isDrawAdges = false;
    public Rect workTouchZone;
    /// <summary>
    /// Highlight applied to every child of a selected root and, in sub-object modes, to the single
    /// picked child.
    /// </summary>
    public Material materialSelectedAllSubObjects;
    /// <summary>
    /// Template cloned once per child by ArrayColorToMaterials, and each clone gets its own random
    /// color.
    /// </summary>
    public Material materialSelectedSubObject;
    /// <summary>
    /// Layer index for picking rays. The raycast mask is 1 &lt;&lt; layerFbxSubObject, so the
    /// default 10 gives mask 1024.
    /// </summary>
    public int layerFbxSubObject = 10;
    /// <summary>
    /// IsUserSelectSomeSubObjects accepts a hit only if the top of the hit object's hierarchy
    /// carries this tag.
    /// </summary>
    public string tagRootObject = "rootfbxobject";

    /// <summary>
    /// Reference frame for moves and for the right and forward vectors used as rotation axes.
    /// </summary>
    public Transform FPCGameObjectTransform;
    /// <summary>
    /// Must carry a Camera component, whose ScreenPointToRay turns touch or mouse positions into
    /// picking rays.
    /// </summary>
    public Transform FPCCameraTransform;

    private bool _isShowTextures = false;
    private bool _isShowColors = false;
    /// <summary>
    /// True while a manipulation or sub-object mode is active. TestUserMode keeps it in step with
    /// whether any listed root is selected.
    /// </summary>
    private bool userManipulation3DMode = false;
    /// <summary>
    /// Gain for the gestures: rotation and roll divide it by 10, scale by 12 or 800, and moves use
    /// it directly. The default 10 therefore makes one pixel of drag one degree of rotation.
    /// </summary>
    public float movingAccuracy = 10.0f;
    /// <summary>
    /// Seconds a press must stay still (touch) or stay held (mouse) in None mode before it counts
    /// as a pick.
    /// </summary>
    public float delaySelected = 1.0f;
    private bool firstFingerBegin = false;
    private bool firstFingerMoved = false;
    private bool firstFingerEndedOrCanceled = false;
    private bool secondFingerBegin = false;
    private bool secondFingerMoved = false;
    private bool secondFingerEndedOrCanceled = false;
    private bool firstOrSecondFingersMoved = false;
    /// <summary>
    /// True in the six sub-object modes set in OnSetUserManipulation3DModel. It blocks
    /// tap-to-deselect and changes what SelectLogical picks.
    /// </summary>
    public bool isColored = false;
    private int lastFingerID0;
    private int lastFingerID1;
    private float lastAccuracy;
    /// <summary>
    /// Finger-to-finger angle in degrees from the previous two-finger roll frame. The roll applies
    /// only the change from this value.
    /// </summary>
    private float storeAngle0;
    /// <summary>
    /// Value type, so changing a field of a list entry needs a copy, an edit and a write back into
    /// listImportObjects, as in listImportObjects[i] = selectedObject.
    /// </summary>
    private struct SelectedObject
    {
        public GameObject obj;
        public bool isSelected;
        /// <summary>
        /// One entry per child, in child order at the time the root was added. Lookups by child
        /// index check that subObject still matches the child.
        /// </summary>
        public List<SubObjectData> listSubObjectData;
    }
    private struct SubObjectData
    {
        public GameObject subObject;
        /// <summary>
        /// Material restored when the root is deselected. SetNewMaterial replaces it with the
        /// user's paint.
        /// </summary>
        public Material storedMaterial;
        /// <summary>
        /// Set when the user painted this child, so later paint views keep that paint instead of a
        /// temporary color.
        /// </summary>
        public bool isUserAction;
    }
    private UserModeInput userModeInput;
    /// <summary>
    /// Every root the user has picked, selected or not. Selection, deletion and material restore
    /// all go through this list.
    /// </summary>
    private List<SelectedObject> listImportObjects;
    public int touchLayer;
    public Rect touchRect;
    private Vector2 invertPosition0;
    private Vector2 invertPosition1;
    private Vector2 lastTouchPoint0;
    private Vector2 lastTouchPoint1;
    /// <summary>
    /// Midpoint of the two fingers when the second finger lands, in GUI coordinates.
    /// </summary>
    private Vector2 lastCenterPoint;
    private int touchCount = 0;
    private Vector2 A;
    private Vector2 B;
    private Vector2 C;

    /// <summary>
    /// Dominant axis of the first single-finger move. True turns about up from horizontal drags;
    /// false turns about the rig's right vector from vertical drags.
    /// </summary>
    private bool isRotateXorY = false;
    /// <summary>
    /// isAxisStore and isAxisStore2 are re-armed when the first finger lands, so the axis and the
    /// two-finger gesture type are chosen once per gesture, from its first move.
    /// </summary>
    private bool isAxisStore = false;
    private bool isAxisStore2 = false;
    /// <summary>
    /// Two-finger gesture type: true moves along the rig's y axis, and false scales by finger
    /// spread.
    /// </summary>
    private bool isMoveYOrScale;
    private bool isUserHoldsRootObject = false;
    private bool assetSelectedRootObject = false;
    private float isUserHoldsRootObjectDelay = 0.0f;
    private float lastTimeHoldsRootObject = 0.0f;
    /// <summary>
    /// True until a roll gesture has recorded its starting angle. The first roll frame only sets
    /// storeAngle0, so the model does not jump.
    /// </summary>
    private bool isStoryBegin = false;

    private int tapCount = 0;
    private int fingerId = 0;
    private bool fingerIsBegin = false;
    private bool fingerIsMoved = false;
    private bool fingerIsEnded = false;

    private GameObject storedLastRootObject;

    //---------------------------
    private bool isTouchMode = false;
    /// <summary>
    /// Armed by a press in None mode and cleared by movement, release or a fired pick, so one hold
    /// gives at most one pick.
    /// </summary>
    private bool isWhileMouseReadInput = false;
    /// <summary>
    /// Start time of the current hold, compared against delaySelected.
    /// </summary>
    private float lastTimePoint = 0;
    private bool isConditionTouch = false;

    /// <summary>
    /// Horizontal finger spread from the previous two-finger frame. Pinch scaling uses only its
    /// change.
    /// </summary>
    private float lastLineLength;
    private int haltCount;
    /// <summary>
    /// Latest batch of temporary color materials. ArrayColorToMaterials destroys the previous batch
    /// before making a new one.
    /// </summary>
    private Material[] tempMaterials = null;
    private struct RGBColor
    {
        public int R;
        public int G;
        public int B;
    }

    /// <summary>
    /// Colliders that StoreColliders switched on for a raycast. DisableStoredCollidersAndClearStore
    /// switches them off again and empties the list.
    /// </summary>
    private List<Collider> listDisabledColliders;
    /// <summary>
    /// Id of the finger that began this frame, or -1. SelectLogical copies it into
    /// fingerNowSelected when the touch made a pick.
    /// </summary>
    private int lastFingerID;
    /// <summary>
    /// Finger whose Began made the current pick. Its release is not treated as a deselecting tap.
    /// </summary>
    private int fingerNowSelected;
    private bool isOneTap = false;
    private bool isTwoTap = false;
    private float lastTimeDoubleTouch = 0.0f;

    /// <summary>
    /// Materials of the picked sub-object before its highlight, put back when another sub-object is
    /// picked.
    /// </summary>
    public Material[] lastMaterials;


    /// <summary>
    /// Mirrors isColored as set on each mode change and gates the paint-mode toggles.
    /// </summary>
    public bool isSelectSubObject = false;
    /// <summary>
    /// TogleUpdate treats the three toggles as a radio group. lastIsTogle1 to 3 hold their previous
    /// values to detect which one changed.
    /// </summary>
    public bool isTogle1 = false;
    public bool isTogle2 = false;
    public bool isTogle3 = false;
    private bool lastIsTogle1;
    private bool lastIsTogle2;
    private bool lastIsTogle3;


    public Rect rectBox;
    public Rect rectTogle1;
    public Rect rectTogle2;
    public Rect rectTogle3;
    public Material userColoredMaterial;

    /// <summary>
    /// Root most recently picked as a whole. Mode changes re-highlight or recolor it.
    /// </summary>
    public GameObject lastSelectedRootObject;
    /// <summary>
    /// Child currently picked in sub-object mode, or null. Visibility, collision and paint changes
    /// apply to it.
    /// </summary>
    public GameObject lastSelectedSubObject;

    //--------------Hystory-----------
    private bool lastSomethingListSended;
    /// <summary>
    /// With lastSomethingListSended, tracks the last Undo button state sent. The state is sent only
    /// when history goes from empty to non-empty or back.
    /// </summary>
    private bool lastNothingListSended;
    /// <summary>
    /// Set by ActionUndo so the replayed change is not recorded again and a repeat of the current
    /// mode is not ignored. It is cleared once the change is applied.
    /// </summary>
    private bool isActionUndo;
    /// <summary>
    /// Material and its element id to put back when a paint step is undone.
    /// </summary>
    private class DataMaterial 
    {
        public Material lastMaterial;
        public int lastIDElement;
    }
    /// <summary>
    /// Kind of history step. On and Off name the state that was set, and ActionUndo sends the mode
    /// that sets the opposite.
    /// </summary>
    private enum HistoryType
    {
        CollisionOn,
        CollisionOff,
        InvisibleOn,
        InvisibleOff,
        ColorSubObject,
        TextureSubObject
    }
    private struct BaseHistory
    {
        public HistoryType historyType;
        public GameObject go;
        public DataMaterial dataMaterial;
    }
    /// <summary>
    /// Undo history, with the most recent step on top.
    /// </summary>
    private Stack<BaseHistory> listHistoryBaseType;

    /// <summary>
    /// Marker rectangles placed at both touch points and their midpoint when a second finger lands.
    /// Only their positions change, not their sizes.
    /// </summary>
    public Rect ra;
    public Rect rb;
    public Rect rc;

    /// <summary>
    /// Textures drawn in ra, rb and rc by OnGUI.
    /// </summary>
    public Texture2D sa;
    public Texture2D sb;
    public Texture2D sc;

    /// <summary>
    /// Inspector context-menu entry that logs a description of which tagged objects this script
    /// acts on.
    /// </summary>
    [ContextMenu("Информация")]
    private void InfoScript()
    {
        Debug.Log("Скрипт предназначен для работы с 3D импортируемыми объектами, которые помечаются тегом rootfbxobject.\n" +
                  "Именно эти объекты можно выделить и проводить с ними операции.\n" + 
                  "При импорте объектов этот тег должен назначаться автоматически для корневого объекта");
    }

    //запускаем при старте программы или если пользователь изменил размер экрана
    //задаём размер области, для которой актуальна данная реализация
    private void UpdateToucheZone()
    {
        // The zone is the whole screen, so each call rebuilds it for the current screen size.
        // Controllers receives it for touchLayer together with this class name.
        touchRect =  new Rect(0.0f, 0.0f, Screen.width, Screen.height);
        Controllers.UpdateSpecialRectangles(touchLayer, true, touchRect, "GUI_User3DModelControl");
    }

    /// <summary>
    /// Called with the current touches, first finger at index 0, and expects at least one. In None
    /// mode it only emulates a long press. Otherwise it records finger phases, picks on the first
    /// finger's Began, deselects on a quick tap, and dispatches drags to move, rotate, scale or
    /// roll the selected roots according to userModeInput.
    /// </summary>
    public void OnTouchElement(Touch[] touches)
    {
        // Long press: Began starts the timer, any movement or release cancels it, and a Stationary
        // frame after delaySelected picks once. With delaySelected 1.0 and Began at 3.2 s, a
        // Stationary frame at 4.25 s picks, while a Moved frame at 3.5 s cancels the hold.
        if (userModeInput == UserModeInput.None)
        {
            //-------Имитация очистки сенсорного экрана и имитация тапа мышкой-----

            if (touches[0].phase == TouchPhase.Began)
            {
                lastTimePoint = Time.time;
                isWhileMouseReadInput = true;
            }
            else if (touches[0].phase == TouchPhase.Moved || 
                touches[0].phase == TouchPhase.Ended || 
                touches[0].phase == TouchPhase.Canceled)
            {
                isWhileMouseReadInput = false;
            }

            if (isWhileMouseReadInput && touches[0].phase == TouchPhase.Stationary)
            {
                if(Time.time - lastTimePoint >= delaySelected)
                {
                    isWhileMouseReadInput = false;
                    SelectLogical(touches[0].position);
                    TestUserMode();
                }
            }
            // Outside manipulation modes no gesture moves anything.
            return;
        }

        try
        {
            //-------------------------------------------------
            //------Много пальцев задействует Unity 3D обькты--
            //передаём последнюю позицию для поворотов и приближения
            
            invertPosition0.x = touches[0].position.x;
            // Flip to GUI coordinates, whose origin is top-left: with Screen.height 800, a touch
            // at y 100 becomes 700.
            invertPosition0.y = Screen.height - touches[0].position.y;

            firstFingerBegin = touches[0].phase == TouchPhase.Began;
            firstFingerMoved = touches[0].phase == TouchPhase.Moved;
            firstFingerEndedOrCanceled = touches[0].phase == TouchPhase.Ended ||
                                         touches[0].phase == TouchPhase.Canceled;

            touchCount = touches.Length;
            
            if (touchCount > 1)
            {
                invertPosition1.x = touches[1].position.x;
                invertPosition1.y = Screen.height - touches[1].position.y;

                secondFingerBegin = touches[1].phase == TouchPhase.Began;
                secondFingerMoved = touches[1].phase == TouchPhase.Moved;
                secondFingerEndedOrCanceled = touches[1].phase == TouchPhase.Ended ||
                                             touches[1].phase == TouchPhase.Canceled;
            }
            else
            {
                secondFingerBegin = false;
                secondFingerMoved = false;
                secondFingerEndedOrCanceled = false;
            }

            // Two-finger gestures need a second touch and movement of either finger. This flag
            // routes the frame to the two-finger handlers below instead of the one-finger ones.
            firstOrSecondFingersMoved = touchCount > 1 && (firstFingerMoved || secondFingerMoved);

            if (firstFingerBegin)
            {
                // A new gesture re-arms the one-time axis and gesture-type choices and the roll
                // baseline.
                isAxisStore = true;
                isAxisStore2 = true;
                lastTouchPoint0 = touches[0].position;
                storeAngle0 = 0.0f;
                isStoryBegin = true;
            }
            else if (firstFingerEndedOrCanceled)
            {
                lastTouchPoint0 = Vector2.zero;
            }
            else if (firstFingerMoved && isAxisStore)
            {
                // The first move after Began fixes the rotation axis: deltaPosition (6, -2) gives
                // 6 > 2, so the rotation is horizontal.
                isAxisStore = false;
                isRotateXorY = Mathf.Abs(touches[0].deltaPosition.x) >
                    Mathf.Abs(touches[0].deltaPosition.y);
            }
            else if (touchCount > 1)
            {
                // Reached only when the first finger did not begin, end or make its first move
                // this frame. On the first two-finger move, summed absolute deltas choose the
                // gesture: y deltas 4 and 3 against x deltas 1 and 1 give 7 > 2, so the gesture is
                // a vertical move rather than a scale.
                if (firstFingerMoved || secondFingerMoved)
                {
                    if (isAxisStore2)
                    {
                        isAxisStore2 = false;
                        float sumFingersTouchY = Mathf.Abs(touches[0].deltaPosition.y) + Mathf.Abs(touches[1].deltaPosition.y);
                        float sumFingersTouchX = Mathf.Abs(touches[0].deltaPosition.x) + Mathf.Abs(touches[1].deltaPosition.x);
                        isMoveYOrScale = sumFingersTouchY > sumFingersTouchX ? true : false;
                    }
                }
            }

            if (secondFingerBegin)
            {
                lastTouchPoint1 = touches[1].position;

                if (lastTouchPoint1.x > lastTouchPoint0.x)
                {
                    // Each midpoint coordinate is the smaller coordinate plus half the gap, which
                    // equals the average: x 100 and 300 give 200.
                    lastCenterPoint.x = ((lastTouchPoint1.x - lastTouchPoint0.x) / 2) + lastTouchPoint0.x;
                }
                else
                {
                    lastCenterPoint.x = ((lastTouchPoint0.x - lastTouchPoint1.x) / 2) + lastTouchPoint1.x;
                }

                if (lastTouchPoint1.y > lastTouchPoint0.y)
                {
                    lastCenterPoint.y = ((lastTouchPoint1.y - lastTouchPoint0.y) / 2) + lastTouchPoint0.y;
                }
                else
                {
                    lastCenterPoint.y = ((lastTouchPoint0.y - lastTouchPoint1.y) / 2) + lastTouchPoint1.y;
                }
                // The three points are flipped to GUI y before positioning the markers. This also
                // leaves lastTouchPoint0 and lastTouchPoint1 in GUI coordinates.
                lastTouchPoint0.y = Screen.height - lastTouchPoint0.y;
                lastTouchPoint1.y = Screen.height - lastTouchPoint1.y;
                lastCenterPoint.y = Screen.height - lastCenterPoint.y;

                UpdateVisio(lastTouchPoint0, lastTouchPoint1, lastCenterPoint);

                // Landing a second finger restarts the roll baseline and the pinch spread, so
                // neither jumps on its first frame.
                storeAngle0 = 0.0f;
                isStoryBegin = true;
                lastLineLength = Mathf.Abs(touches[1].position.x - touches[0].position.x);
            }
            else if (secondFingerEndedOrCanceled)
            {
                lastTouchPoint1 = Vector2.zero;
            }
            
            //**********************************************************************
            //***********Режим перемещения: выберите 3D модель или несколько********
            //***выбранной группы перетягивая пальцем, или одной группы быстро тапая
            if (firstFingerBegin)
            {
                // Remember the finger that began, so SelectLogical can mark it as the picking
                // finger and its later release is not taken for a deselect tap.
                lastFingerID = touches[0].fingerId;
                SelectLogical(touches[0].position);

                TestUserMode();
                fingerIsBegin = true;
                fingerIsMoved = false;
                fingerId = touches[0].fingerId;
            }
            else
            {
                // Only the Began frame tags a pick with a finger id.
                lastFingerID = -1;

                //---------------------------------------------------------
                //-------перемещение,поворот,увеличение мышкой или касанием--

                if (!userManipulation3DMode) return;
                // Tap-to-deselect applies only to the finger that began, when it is not the one
                // that made a pick, and only outside paint mode. Moving at any point disqualifies
                // the tap.
                if (fingerIsBegin && fingerId == touches[0].fingerId && 
                    fingerId != fingerNowSelected && !isColored )
                {
                    if (touches[0].phase == TouchPhase.Moved)
                    {
                        fingerIsMoved = true;
                    }

                    if (touches[0].phase == TouchPhase.Ended && !fingerIsMoved)
                    {
                        // Colliders the user turned off are switched on only for this raycast and
                        // switched off again below.
                        bool stateWasDoColliders = StoreColliders();
                        GameObject subGameObject;
                        GameObject rootGameObject;
                        if (IsUserSelectSomeSubObjects(touches[0].position,
                       out subGameObject, out rootGameObject))
                        {
                            bool isSelectedObject = false;
                            bool rootObjectIsExist = IsRootObjectExistInList(rootGameObject,
                                out isSelectedObject);
                            bool condition = rootObjectIsExist && isSelectedObject;
                            
                            // With isColored false, these tests reduce to one rule: a tap on a
                            // root that is already selected deselects that root.
                            if (!isColored || !condition || lastSelectedSubObject == subGameObject)
                            {
                                if (isSelectedObject || isColored)
                                {
                                    if (isSelectedObject)
                                    {
                                        UnSelectedElementRootObject(rootGameObject);
                                        fingerNowSelected = -1;
                                        fingerIsMoved = false; //move
                                    }
                                }
                            }
                        }
                        if (stateWasDoColliders)
                        {
                            DisableStoredCollidersAndClearStore();
                        }
                        // Cleared only by an unmoved release. The next Began sets it again.
                        fingerIsBegin = false;
                    }
                    TestUserMode();
                }
                //--------------------------- Передвижение объектов по горизонтали ---
                //----------------и увеличение по вертикали ----------

                if (firstOrSecondFingersMoved)
                {
                    // Two fingers: Moving raises the selection or pinch-scales it, and Rotating
                    // rolls it about the rig's forward vector. Other modes ignore the drag.
                    switch (userModeInput)
                    {
                        case UserModeInput.Moving:
                            SelectedMovingY(touches[0], touches[1]);
                            break;
                        case UserModeInput.Rotating:
                            SelectedChangeRotationForward(lastTouchPoint0, 
                                                          lastTouchPoint1, 
                                                          touches[0], 
                                                          touches[1]);
                            break;
                    }
                }
                //--------------------- Передвижение объектов ---------------------
                //---------------------------- Поворот объектов -------------------
                else if (firstFingerMoved)
                {
                    // One finger: Moving drags in the camera rig's horizontal plane, and Rotating
                    // turns about the axis chosen at the first move.
                    switch (userModeInput)
                    {
                        case UserModeInput.Moving:
                            SelectedMoving(touches[0]);
                            break;
                        case UserModeInput.Rotating:
                            SelectedChangeRotation(touches[0]);
                            break;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions from any step are printed to the debug console rather than thrown to the
            // caller.
            GUI_DebugConsole.Print("OMG ex = " + ex.ToString());
        }
    }

    //отсев обработки прочих состояний и времени не прошедшего жеста
    public void OnNoTouches()
    {
        // Called when no finger is down. Does nothing outside manipulation modes.
        if (!userManipulation3DMode) return;
        // Zeroing touchCount and the phase flags keeps stale phases from the last touch frame out
        // of the next one. TestUserMode may drop back to None if nothing is selected.
        touchCount = 0;
        TestUserMode();
        firstFingerBegin = false;
        firstFingerMoved = false;
        firstFingerEndedOrCanceled = false;
        secondFingerBegin = false;
        secondFingerMoved = false;
        secondFingerEndedOrCanceled = false;
        isWhileMouseReadInput = false;
        // Re-arming the roll baseline means the next two-finger roll starts from its own first
        // angle.
        storeAngle0 = 0.0f;
        isStoryBegin = true;
    }

    public void OnSetDefaultPosition()
    {
        // Recomputes the full-screen touch zone.
        UpdateToucheZone();
    }

    public void OnChangeInput(ControllersScreenMode controllersMode)
    {
        // Touch modes stop mouse polling in Update; mouse-and-keyboard and None restore it.
        switch (controllersMode)
        {
            case ControllersScreenMode.MouseCursorAndKeyBoard :
                isTouchMode = false;
                break;
            case ControllersScreenMode.OneTouch :
                isTouchMode = true;
                break;
            case ControllersScreenMode.MultiTouch:
                isTouchMode = true;
                break;
            case ControllersScreenMode.None:
                isTouchMode = false;
                break;
         }
    }

    public void OnSetUserManipulation3DModel(UserModeInput userModeInput)
    {
        // A repeat of the current mode is ignored, except during undo, where the same mode may
        // have to be applied again to a different sub-object.
        if (this.userModeInput == userModeInput && !isActionUndo) return;
        this.userModeInput = userModeInput;
        // Any mode other than None counts as manipulation mode.
        userManipulation3DMode = userModeInput != UserModeInput.None;
        UpdateToucheZone();

        bool lastIsColored = isColored;

        // These six sub-object modes make up paint mode.
        isColored = (userModeInput == UserModeInput.SelectedSubObjects ||
            userModeInput == UserModeInput.SelectedSubObject ||
            userModeInput == UserModeInput.DisableCollisionSelectSubObject ||
            userModeInput == UserModeInput.EnableCollisionSelectSubObject ||
            userModeInput == UserModeInput.DisableVisibleSelectSubObject ||
            userModeInput == UserModeInput.EnableVisibleSelectSubObject);

        isSelectSubObject = isColored;

        // Leaving paint mode for a whole-object mode or None restores the root's stored materials
        // and deselects it. SetColoredChildrenObjects returns false on this path.
        if (!isColored && lastIsColored)
        {
            isColored = SetColoredChildrenObjects(lastSelectedRootObject, isColored);
        }
        
        // Moving and Rotating re-highlight the last picked root. If leaving paint mode just
        // deselected it, SelectedAllElementRootObject does not return early and repaints the
        // highlight.
        if (userModeInput == UserModeInput.Moving ||
            userModeInput == UserModeInput.Rotating)
        {
            lastSelectedSubObject = null;
            SelectedAllElementRootObject(lastSelectedRootObject, materialSelectedAllSubObjects);
            TestUserMode();
            UpdateToucheZone();
            return;
        }

        // None clears every selection and restores the stored materials.
        if (!userManipulation3DMode)
        {
            lastSelectedSubObject = null;
            UnSelectedAllElementRootObject();
            TestUserMode();
            UpdateToucheZone();
            return;
        }

        // The remaining modes act on lastSelectedSubObject.
        switch (userModeInput)
        {
            case UserModeInput.EnableVisibleSelectSubObject:
                StateVisibleFromSelectLastSubObject(lastSelectedSubObject, true);
                break;
            case UserModeInput.DisableVisibleSelectSubObject:
                StateVisibleFromSelectLastSubObject(lastSelectedSubObject, false);
                break;
            case UserModeInput.EnableCollisionSelectSubObject:
                StateCollisionFromSelectLastSubObject(lastSelectedSubObject, true);
                break;
            case UserModeInput.DisableCollisionSelectSubObject:
                StateCollisionFromSelectLastSubObject(lastSelectedSubObject, false);
                break;
            case UserModeInput.SelectedSubObjects:

                // Resets every root to its stored materials, then selects only the last root
                // again. SelectedAllElementRootObject sets isColored to false, and
                // SetColoredChildrenObjects sets it back to true after giving each child a random
                // color, or to false if the root has no children.
                if (isColored) //включен режим покраски
                {
                    storedLastRootObject = lastSelectedRootObject;

                    UnSelectedAllElementRootObject();

                    lastSelectedRootObject = storedLastRootObject;
                    SelectedAllElementRootObject(lastSelectedRootObject, materialSelectedAllSubObjects);
                    isColored = SetColoredChildrenObjects(lastSelectedRootObject, true);
                }
                else
                {
                    isColored = SetColoredChildrenObjects(lastSelectedRootObject, isColored);
                }
                break;
            case UserModeInput.DeleteSelectedObjects:
                lastSelectedSubObject = null;
                // Deletion waits for the dialog; only the Yes callback deletes the selected roots.
                MSGdialog msg;
                msg.state = true;
                msg.functionDeleteObjectYes = FunctionYesDelete;
                msg.functionDeleteObjectNo = FunctionNoDelete;
                Controllers.SetShowHideMessageDialog(msg);
                break;
        }
        UpdateToucheZone();
    }

    public void OnSetMainMenu(bool state)
    {
        // The state argument is not read. Opening the main menu leaves manipulation mode.
        Controllers.SetUserManipulation3DModel(UserModeInput.None);
    }

    public void OnSetColorSubObject(DataSetSubObject dataSetSubObject)
    {
        // Messages whose sender is this instance are ignored. A replay from ActionUndo, which
        // marks itself as sender, is therefore not applied and recorded twice if it comes back
        // here.
        if (dataSetSubObject.sender != this)
        {
            dataSetSubObject.sender = this;
            // Paints the picked sub-object and records the previous material and its id so
            // ActionUndo can put them back.
            SetNewMaterial(lastSelectedSubObject, dataSetSubObject.newMaterial, dataSetSubObject.IDnewMaterial);
            DataMaterial dataMaterial = new DataMaterial();
            dataMaterial.lastMaterial = dataSetSubObject.lastMaterial;
            dataMaterial.lastIDElement = dataSetSubObject.IDlastMaterial;
            AddHistoryMaterialSubObject(lastSelectedSubObject, dataSetSubObject.lastMaterial, dataMaterial);
        }
    }

    public void OnSetTextureSubObject(DataSetSubObject dataSetSubObject)
    {
        // Same handling as OnSetColorSubObject. The step is recorded as ColorSubObject, so
        // ActionUndo restores it the same way.
        if (dataSetSubObject.sender != this)
        {
            dataSetSubObject.sender = this;
            SetNewMaterial(lastSelectedSubObject, dataSetSubObject.newMaterial, dataSetSubObject.IDnewMaterial);
            DataMaterial dataMaterial = new DataMaterial();
            dataMaterial.lastMaterial = dataSetSubObject.lastMaterial;
            dataMaterial.lastIDElement = dataSetSubObject.IDlastMaterial;
            AddHistoryMaterialSubObject(lastSelectedSubObject, dataSetSubObject.lastMaterial, dataMaterial);
        }
    }

    private void SendSetUserManipulation3DModel(UserModeInput userModeInput)
    {
        // Storing the local mode before forwarding means a matching call back into
        // OnSetUserManipulation3DModel returns early unless an undo is running. An unchanged mode
        // is not forwarded at all.
        if (this.userModeInput == userModeInput) return;
        this.userModeInput = userModeInput;
        Controllers.SetUserManipulation3DModel(userModeInput);
    }

    private void SendSetUndoButtonUser3DModel(bool state)
    {
        Controllers.SetUndoButtonUser3DModel(state);
    }

    void Start()
    {
        UpdateToucheZone();

        // The list is created only if it is still null, so an earlier assignment is kept.
        if (listImportObjects == null) listImportObjects= new List<SelectedObject>();
        listDisabledColliders = new List<Collider>();
        ListsHistoryInit();

        StartTogle();
    }

    void Update()
    {
        // Mouse input is polled only when no touch mode is active.
        if (!isTouchMode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // In None mode a click arms the long-press timer; in other modes it picks at once.
                if (userModeInput == UserModeInput.None)
                {
                    isWhileMouseReadInput = true;
                }
                else
                {
                    SelectLogical(Input.mousePosition);
                    TestUserMode();
                }
            }
            
            if (Input.GetMouseButtonUp(0))
            {
                isWhileMouseReadInput = false;
            }

            // Held long enough: with delaySelected 1.0 and the last unheld frame at 9.98 s, the
            // pick fires on the first held frame at or after 10.98 s, once per press.
            if (isWhileMouseReadInput && Input.GetKey(KeyCode.Mouse0))
            {
                if (Time.time - lastTimePoint >= delaySelected)
                {
                    isWhileMouseReadInput = false;
                    lastTimePoint = Time.time;
                    SelectLogical(Input.mousePosition);
                    TestUserMode();
                }
            }
            //отсев обработки прочих состояний и времени не прошедшего жеста
            else
            {
                // Keeps the timer at the current frame while nothing is armed, so a hold is
                // measured from the frame before the press.
                lastTimePoint = Time.time;
            }
        }
    }

    void OnGUI()
    {
        // The three markers show only in manipulation modes.
        if (!userManipulation3DMode) return;
        GUI.DrawTexture(ra, sa);
        GUI.DrawTexture(rb, sb);
        GUI.DrawTexture(rc, sc);
    }

    /// <summary>
    /// Yes in the delete dialog removes the selected roots, then TestUserMode updates the mode for
    /// what remains.
    /// </summary>
    private void FunctionYesDelete()
    {
        DeleteAllSelectedObjectInList();
        TestUserMode();
    }

    /// <summary>
    /// Declining leaves the selection as it was.
    /// </summary>
    private void FunctionNoDelete()
    {

    }

    /// <summary>
    /// Returns atan(BC / AC) in radians, where BC is the vertical gap from B to C and AC the
    /// horizontal gap from A to C. With B.y 0, C.y 10, A.x 0 and C.x 10, it returns about 0.785.
    /// </summary>
    private float GetAngleA(Vector2 A, Vector2 B, Vector2 C)
    {
        float BC = C.y - B.y;
        float AC = C.x - A.x;
        float angleA = Mathf.Atan(BC/AC);
        GUI_DebugConsole.Print("BC = " + BC + " AC = " + AC + " angle = " + angleA);
        return angleA;
    }

    //*************************************************************
    //***Поворот выделенных объектов
    private void SelectedChangeRotation(Touch touch0)
    {
        // Horizontal drags turn about the object's local up axis, since Transform.Rotate defaults
        // to Space.Self. A deltaPosition.x of 4 with movingAccuracy 10 turns by -4 degrees.
        if (isRotateXorY)
        {
            float changeAxisX = -touch0.deltaPosition.x * movingAccuracy / 10.0f;
            foreach (SelectedObject go in listImportObjects)
            {
                if (go.isSelected)
                {
                    go.obj.transform.Rotate(Vector3.up, changeAxisX);
                }
            }
        }
        else
        {
            // Vertical drags turn by deltaPosition.y, scaled the same way, with the rig's right
            // vector used as an axis in the object's local space.
            float changeAxisY = touch0.deltaPosition.y * movingAccuracy / 10.0f;
            foreach (SelectedObject go in listImportObjects)
            {
                if (go.isSelected)
                {
                    go.obj.transform.Rotate(FPCGameObjectTransform.right, changeAxisY);
                }
            }
        }
    }


    //--------------вращение вокруг своей оси Z -------------
    private void SelectedChangeRotationForward(Vector2 lastTouchPoint0, Vector2 lastTouchPoint1, 
                                               Touch touch0, Touch touch1)
    {
        // Rolls by the change in angle of the line from finger 0 to finger 1. Only the two touch
        // positions are read; the lastTouchPoint arguments are not.
        Vector2 A = touch0.position;
        Vector2 B = touch1.position;
        Vector3 AB = new Vector3();
        AB.x = B.x - A.x;
        AB.y = B.y - A.y;

        //0.0 относительно горизонтальной оси экрана
        float angleZ = Mathf.Atan2(AB.y, AB.x) * Mathf.Rad2Deg;
        // Atan2 gives degrees from -180 to 180, where 0 means finger 1 lies straight right of
        // finger 0. Going from 30 to 40 degrees with movingAccuracy 10 rolls by 10 degrees about
        // the rig's forward vector, taken in local space. The first frame of a gesture only stores
        // the angle.
        if (!isStoryBegin)
        {
            float deltaAngle = angleZ - storeAngle0;

            foreach (SelectedObject go in listImportObjects)
            {
                if (go.isSelected)
                {
                    go.obj.transform.Rotate(FPCGameObjectTransform.forward, deltaAngle * movingAccuracy / 10.0f);
                }
            }
        }
        else
        {
            isStoryBegin = false;
        }

        // The baseline moves every frame, so each frame applies only its own increment.
        storeAngle0 = angleZ;
    }

    private void SelectedChangeScale(Touch touch)
    {
        // A vertical drag adds to the x scale and copies it to all three axes. deltaPosition.y 6
        // with movingAccuracy 10 adds 5, and a non-uniform scale becomes uniform.
        float value = touch.deltaPosition.y * movingAccuracy / 12.0f;

        foreach (SelectedObject go in listImportObjects)
        {
            if (go.isSelected)
            {
                Transform trans = go.obj.transform;
                Vector3 scale = trans.localScale;
                float newValue = scale.x + value;
                scale.x = newValue;
                scale.y = newValue;
                scale.z = newValue;
                trans.localScale = scale;
            }
        } 
    }

    private void SelectedMovingY(Touch touch1, Touch touch2)
    {
        // Vertical part: the average y movement of both fingers times movingAccuracy. Deltas 4 and
        // 6 with accuracy 10 move 50 units along the rig's y axis.
        float valueMovY = movingAccuracy * (touch1.deltaPosition.y +
                                        touch2.deltaPosition.y) / 2.0f;

        // Pinch part: the change in horizontal finger spread. Going from 250 to 300 pixels with
        // accuracy 10 adds 50 * 10 / 800 = 0.625 to every scale axis.
        float lineLength = Mathf.Abs(touch2.position.x - touch1.position.x);
        float diffLineLengthValue = (lineLength - lastLineLength) * movingAccuracy / 800.0f;

        foreach (SelectedObject go in listImportObjects)
        {
            if (go.isSelected)
            {
                Transform trans = go.obj.transform;
                // Only one of the two applies, chosen at the gesture's first two-finger move.
                if (!isMoveYOrScale)
                {
                    Vector3 scale = trans.localScale;
                    float newValue = scale.x + diffLineLengthValue;
                    scale.x = newValue;
                    scale.y = newValue;
                    scale.z = newValue;
                    trans.localScale = scale;
                }
                else
                {
                    trans.Translate(0.0f, valueMovY, 0.0f, FPCGameObjectTransform);
                }
            }
        }
        // Stored after every frame, so the next frame's scale uses only its own change in spread.
        lastLineLength = lineLength;
    }

    private void SelectedMoving(Touch touch)
    {
        foreach (SelectedObject go in listImportObjects)
        {
            if (go.isSelected)
            {
                // Drag x moves along the rig's right axis and drag y along its forward axis, so
                // dragging up pushes the object away. Delta (2, 3) with accuracy 10 moves 20 right
                // and 30 forward.
                Transform trans = go.obj.transform;
                //--------В плоскости камеры----
                //передвижение по горизонтали
                trans.Translate(touch.deltaPosition.x * movingAccuracy, 0.0f, 0.0f, FPCGameObjectTransform);
                //передвижение по вертикали
                trans.Translate(0.0f, 0.0f, touch.deltaPosition.y * movingAccuracy, FPCGameObjectTransform);
            }
        }
    }

    //^^^^^^^^^^^Покраска^^^^^^^^^^^^^^^^^^^^^^^^^^^
    private void SetNewMaterial(GameObject subGameObject, Material newMaterials, int IDnewMaterial)
    {
        // Does nothing unless some root is selected. The sub-object's material array becomes the
        // single new material, and the previous array goes to lastMaterials. Its entry under
        // lastSelectedRootObject takes the new material as storedMaterial with isUserAction set,
        // so deselecting or recoloring keeps the paint.
        if (GetCountSelectedObjects() >= 1)
        {
            lastMaterials = subGameObject.renderer.materials;//для апдайта покраски
            Material[] mats = new Material[] { newMaterials };
            subGameObject.renderer.materials = mats;
            //**********Запишем данные в массив, что бы лаг не потерял новую информацию**
            for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
            {
                if (listImportObjects[i].obj == lastSelectedRootObject)
                {
                    Transform trans0 = listImportObjects[i].obj.transform;
                    // Relies on listSubObjectData having an entry for each current child of the
                    // root, matched by child position.
                    for (int j = 0, jMax = trans0.childCount; j < jMax; j++)
                    {
                        SubObjectData subObj = listImportObjects[i].listSubObjectData[j];
                        if (subObj.subObject == subGameObject)
                        {
                            subObj.storedMaterial = newMaterials;
                            subObj.isUserAction = true;
                            listImportObjects[i].listSubObjectData[j] = subObj;
                            return;
                        }
                    }
                }
            }
        }
    }

    //^^^^^^^^^^^Покраска^^^^^^^^^^^^^^^^^^^^^^^^^^^
    private Color32[] GetRandomUniqueColors(int max)
    {
        // Returns max opaque colors, each at least 32 away from every earlier one by summed
        // absolute RGB difference, or null once too many candidates are rejected. Random.Range
        // with int arguments excludes the upper bound, so components run from 0 to 254.
        RGBColor[] rgbColors = new RGBColor[max];
        int R = UnityEngine.Random.Range(0, 255);
        int G = UnityEngine.Random.Range(0, 255);
        int B;

        // Blue is steered away from near white and near black. Red above 233 with green above 223
        // gets blue from 50 to 127, and red and green both below 32 get blue from 128 to 254.
        if (R > 233 && G > 223)
        {
            B = UnityEngine.Random.Range(50, 128);
        }
        else if (R < 32 && G < 32)
        {
            B = UnityEngine.Random.Range(128, 255);
        }
        else
        {
            B = UnityEngine.Random.Range(0, 255);
        }

        rgbColors[0].R = R;
        rgbColors[0].G = G;
        rgbColors[0].B = B;

        int countColors = 1;
        while (countColors < max)
        { 
            R = UnityEngine.Random.Range(0, 255);
            G = UnityEngine.Random.Range(0, 255);

            if (R > 233 && G > 223)
            {
                B = UnityEngine.Random.Range(50, 128);
            }
            else if (R < 32 && G < 32)
            {
                B = UnityEngine.Random.Range(128, 255);
            }
            else
            {
                B = UnityEngine.Random.Range(0, 255);
            }

            bool isUnique = true;
            for (int i = 0; i < countColors; i++)
            {
                int diffR = Math.Abs(R - rgbColors[i].R);
                int diffB = Math.Abs(B - rgbColors[i].B);
                int diffG = Math.Abs(G - rgbColors[i].G);

                // A candidate (110, 105, 110) against an accepted (100, 100, 100) differs by 10 +
                // 5 + 10 = 25, which is under 32, so it is rejected and redrawn.
                if ((diffR + diffB + diffG) < 32)
                {
                    // haltCount is a field that is only ever incremented, so the 10000 limit
                    // counts rejections summed over all calls, not per call.
                    haltCount++;
                    if (haltCount > 10000)
                    {
                        GUI_DebugConsole.Print("haltCount > 10000");
                        GUI_DebugConsole.Print("R = " + R + " G = " + G + " B = " + B);
                        return null;
                    }
                    isUnique = false;
                    break;
                }
            }
            if (!isUnique) continue;

            rgbColors[countColors].R = R;
            rgbColors[countColors].G = G;
            rgbColors[countColors].B = B;
            countColors++;
        }
        Color32[] colors32 = new Color32[max];
        for (int i = 0; i < max; i++)
        {
            // Components stay within 0 to 254, so the byte casts keep their values.
            colors32[i] = new Color32((byte)rgbColors[i].R, (byte)rgbColors[i].G, 
                                      (byte)rgbColors[i].B, 255);
        }
        return colors32;
    }

    //--------цветная окраска дочерних объектов------------
    private Material[] ArrayColorToMaterials(Color32[] argColors)
    {
        // Destroying the previous batch before allocating the next keeps one batch of temporary
        // materials at a time.
        if (tempMaterials != null)
        {
            foreach (Material mat in tempMaterials)
            {
                UnityEngine.Object.DestroyImmediate(mat);
            }
            tempMaterials = null;
        }

        int max = argColors.Length;
        tempMaterials = new Material[max];
        for (int i = 0; i < max; i++)
        {
            // Each color gets its own copy of materialSelectedSubObject. Shaders with an _Emission
            // property get the color there; others get it as the main color.
            tempMaterials[i] = new Material(materialSelectedSubObject);
            if (tempMaterials[i].HasProperty("_Emission"))
            {
                tempMaterials[i].SetColor("_Emission", argColors[i]);
            }
            else
            {
                tempMaterials[i].color = argColors[i];
            }
        }
        return tempMaterials;
    }
    
    /// <summary>
    /// Switches the root's paint view on or off and returns the new paint state, which callers
    /// store in isColored. On marks the root selected and colors each child, returning false if the
    /// root is unlisted or has no children. Off marks it unselected, restores stored materials and
    /// returns false.
    /// </summary>
    private bool SetColoredChildrenObjects(GameObject rootGO, bool state)
    {
        if (state)
        {
            for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
            {
                if (listImportObjects[i].obj == rootGO)
                {
                    SelectedObject selectedObject = listImportObjects[i];
                    selectedObject.isSelected = true;
                    listImportObjects[i] = selectedObject;
                    Transform trans0 = listImportObjects[i].obj.transform;
                    int childCount = trans0.childCount;
                    if (childCount < 1)
                    {
                        return false;
                    }

                    //временные цвета
                    Color32[] tempColors = GetRandomUniqueColors(childCount);

                    Material[] tempMaterials = ArrayColorToMaterials(tempColors);

                    for (int j = 0; j < childCount; j++)
                    {
                        GameObject go = trans0.GetChild(j).gameObject;

                        if (IsUserDoColoredSubGo(go))
                        {
                            Material tempMat = GetObjectLastMaterial(go);
                            go.renderer.materials = new Material[] { tempMat };
                        }
                        else
                        {
                            go.renderer.materials = new Material[] { tempMaterials[j] };
                        }
                    }
                    return true;
                }
            }
        }
        else
        {
            for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
            {
                if (listImportObjects[i].obj == rootGO)
                {
                    SelectedObject selectedObject = listImportObjects[i];
                    selectedObject.isSelected = false;
                    listImportObjects[i] = selectedObject;
                    Transform trans0 = listImportObjects[i].obj.transform;
                    int childCount = trans0.childCount;
                    for (int j = 0; j < childCount; j++)
                    {
                        GameObject obj = trans0.GetChild(j).gameObject;
                        // The stored entry is used only when it still refers to this child.
                        if (selectedObject.listSubObjectData[j].subObject == obj)
                        {
                            obj.renderer.materials = new Material[] {selectedObject.listSubObjectData[j].storedMaterial};
                        }
                    }
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Records the step unless it is an undo replay, then sets the renderer's enabled flag and ends
    /// any undo in progress.
    /// </summary>
    private void StateVisibleFromSelectLastSubObject(GameObject subGo, bool state)
    {
        if (!isActionUndo)
        {
            HistoryType historyType = (state == true) ? HistoryType.InvisibleOn : HistoryType.InvisibleOff;
            AddElementInHistory(subGo, historyType, null);
        }
        subGo.renderer.enabled = state;
        isActionUndo = false;
    }

    /// <summary>
    /// Records the step unless it is an undo replay, then sets the collider's enabled flag and ends
    /// any undo in progress.
    /// </summary>
    private void StateCollisionFromSelectLastSubObject(GameObject subGo, bool state)
    {
        if (!isActionUndo)
        {
            HistoryType historyType = (state == true) ? HistoryType.CollisionOn : HistoryType.CollisionOff;
            AddElementInHistory(subGo, historyType, null);
        }
        subGo.collider.enabled = state;
        isActionUndo = false;
    }

    //^^^^^^^ Список выбранных рут объектов ^^^^^^^^^
    //Количество выбранных объектов
    private int GetCountSelectedObjects()
    {
        int count = 0;
        foreach(SelectedObject go in listImportObjects)
        {
            if(go.isSelected) count++;
        }
        return count;
    }
    //Проверяем на наличие рут объекта в списке и состояние выбора
    private bool IsRootObjectExistInList(GameObject rootObj, out bool isSelectedObject)
    {
        // Returns whether rootObj is listed and reports its selected flag. Both are false for a
        // null or empty list.
        isSelectedObject = false;
        if (listImportObjects == null || listImportObjects.Count < 1) return false;
        foreach (SelectedObject go in listImportObjects)
        {
            if (go.obj == rootObj)
            {
                isSelectedObject = go.isSelected; 
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Writes the selected flag of a listed entry back through a copy, since entries are structs.
    /// Returns false if rootObj is not listed.
    /// </summary>
    private bool SetRootObjectExistInList(GameObject rootObj, bool stateSelected)
    {
        if (listImportObjects == null || listImportObjects.Count < 1) return false;
        for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
        {
            if (listImportObjects[i].obj == rootObj)
            {
                SelectedObject selectedObject = listImportObjects[i];
                selectedObject.isSelected = stateSelected;
                listImportObjects[i] = selectedObject;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Adds the root with a snapshot of its children's current materials, or marks an existing
    /// entry selected, before painting every child with materialSelected. Taking the snapshot first
    /// lets deselection restore the real materials rather than the highlight. An already selected
    /// root is left untouched.
    /// </summary>
    private void SelectedAllElementRootObject(GameObject rootObject, Material materialSelected)
    {
        bool isSelectedObject;
        if (!IsRootObjectExistInList(rootObject, out isSelectedObject))
        {
            AddOnlyUniqueRootObjectInList(rootObject);
        }
        else
        {
            if (isSelectedObject) return;
            SetRootObjectExistInList(rootObject, true);
        }
        
        Transform trans0 = rootObject.transform;
        int childCount = trans0.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject go = trans0.GetChild(i).gameObject;
            go.renderer.materials = new Material[] { materialSelected };
        }
        //new all selected object
        isColored = false;
    }

    /// <summary>
    /// Restores stored materials on the children of rootObject and clears its selected flag, if it
    /// is listed and selected. Errors are printed rather than thrown.
    /// </summary>
    private void UnSelectedElementRootObject(GameObject rootObject)
    {
        if (listImportObjects == null || listImportObjects.Count < 1)
            return;
        try
        {
            for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
            {
                if (listImportObjects[i].isSelected)
                {
                    if (listImportObjects[i].obj == rootObject)
                    {
                        Transform trans0 = listImportObjects[i].obj.transform;
                        int childCount = trans0.childCount;
                        for (int j = 0; j < childCount; j++)
                        {
                            GameObject go = trans0.GetChild(j).gameObject;
                            if (listImportObjects[i].listSubObjectData[j].subObject == go)
                            {
                                Material mat0 = listImportObjects[i].listSubObjectData[j].storedMaterial;
                                go.renderer.materials = new Material[] { mat0 };
                            }
                        }
                        SelectedObject selectedObject = listImportObjects[i];
                        selectedObject.isSelected = false;
                        listImportObjects[i] = selectedObject;
                    }
                }
            }
        }
        catch (Exception ex0)
        {
            GUI_DebugConsole.Print(ex0.ToString());
        }
    }

    /// <summary>
    /// Performs the same restore for every selected root and leaves unselected roots as they are.
    /// </summary>
    private void UnSelectedAllElementRootObject()
    {
        if (listImportObjects == null || listImportObjects.Count < 1)
        {
            return;
        }
        try
        {
            for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
            {
                if (listImportObjects[i].isSelected)
                {
                    Transform trans0 = listImportObjects[i].obj.transform;
                    int childCount = trans0.childCount;
                    for (int j = 0; j < childCount; j++)
                    {
                        GameObject go = trans0.GetChild(j).gameObject;
                        if (listImportObjects[i].listSubObjectData[j].subObject == go)
                        {
                            Material mat0 = listImportObjects[i].listSubObjectData[j].storedMaterial;
                            go.renderer.materials = new Material[] { mat0 };
                        }
                    }
                    SelectedObject selectedObject = listImportObjects[i];
                    selectedObject.isSelected = false;
                    listImportObjects[i] = selectedObject;
                }
            }
        }
        catch (Exception ex0)
        {
            GUI_DebugConsole.Print(ex0.ToString());
        }
    }

    /// <summary>
    /// Adds rootObj as a selected entry with a material snapshot of its children and returns true,
    /// or returns false if it is already listed. The empty-list branch does the same add without
    /// the duplicate scan.
    /// </summary>
    private bool AddOnlyUniqueRootObjectInList(GameObject rootObj)
    {
        SelectedObject selectedObject;
        if (listImportObjects.Count < 1)
        {
            selectedObject.isSelected = true;
            selectedObject.obj = rootObj;
            selectedObject.listSubObjectData = null;
            AddChildrensObjectInList(ref selectedObject);
            listImportObjects.Add(selectedObject);
            return true;
        }

        foreach (SelectedObject go in listImportObjects)
        {
            if (go.obj == rootObj) return false;
        }
        selectedObject.isSelected = true;
        selectedObject.obj = rootObj;
        selectedObject.listSubObjectData = null;
        AddChildrensObjectInList(ref selectedObject);
        listImportObjects.Add(selectedObject);
        return true;
    }

    /// <summary>
    /// Builds one SubObjectData per child, in child order, which the index-based lookups elsewhere
    /// depend on.
    /// </summary>
    private void AddChildrensObjectInList(ref SelectedObject selectedObject)
    {
        List<SubObjectData> listSubObject = new List<SubObjectData>();
        Transform trans0 = selectedObject.obj.transform;
        int childCount = trans0.childCount;
        for (int i = 0; i < childCount; i++)
        {
            GameObject go = trans0.GetChild(i).gameObject;
            SubObjectData subObjectData;
            subObjectData = new SubObjectData();
            subObjectData.subObject = go;
            // Reading renderer.material returns the renderer's own material instance, which Unity
            // creates on first access, so the snapshot holds that instance.
            subObjectData.storedMaterial = go.renderer.material;
            listSubObject.Add(subObjectData);
        }
        selectedObject.listSubObjectData = listSubObject;
    }
    
    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries still to be visited, and destroys
    /// children before their root. DestroyImmediate removes them at once rather than at the end of
    /// the frame.
    /// </summary>
    private void DeleteAllSelectedObjectInList()
    {
        if (listImportObjects == null || listImportObjects.Count < 1) return;
        int max = listImportObjects.Count;

        try
        {
            for (int i = max - 1; i >= 0; i--)
            {
                if (listImportObjects[i].isSelected)
                {
                    Transform trans0 = listImportObjects[i].obj.transform;
                    int childCount = trans0.childCount;
                    for (int j = childCount - 1; j >= 0; j--)
                    {
                        GameObject go = trans0.GetChild(j).gameObject;
                        UnityEngine.Object.DestroyImmediate(go);
                    }
                    UnityEngine.Object.DestroyImmediate(listImportObjects[i].obj);
                    listImportObjects.RemoveAt(i);
                }
            }
        }
        catch (Exception ex)
        {
            GUI_DebugConsole.Print(ex.ToString());
        }
    }

    /// <summary>
    /// Keeps userManipulation3DMode in step with the selection. An empty list or no selected root
    /// drops it to None while it is on, and a selected root turns the flag on. Passing the current
    /// mode to SendSetUserManipulation3DModel returns at once, so that path changes only the local
    /// flag.
    /// </summary>
    private void TestUserMode()
    {
        if (userManipulation3DMode)
        {
            if (listImportObjects == null || listImportObjects.Count < 1)
            {
                userManipulation3DMode = false;
                SendSetUserManipulation3DModel(UserModeInput.None);
                return;
            }
        }
        foreach (SelectedObject go in listImportObjects)
        {
            if (go.isSelected) 
            {
                if (!userManipulation3DMode)
                {
                    userManipulation3DMode = true;
                    SendSetUserManipulation3DModel(userModeInput);
                }
                return;
            }
        }
        
        if (userManipulation3DMode)
        {
            userManipulation3DMode = false;
            SendSetUserManipulation3DModel(UserModeInput.None);
        }
    }

    /// <summary>
    /// Collects colliders the user disabled on children of listed roots and enables them, so the
    /// next raycast can hit those parts. Returns false only for a null or empty list, and callers
    /// pair a true result with DisableStoredCollidersAndClearStore.
    /// </summary>
    private bool StoreColliders()
    {
        bool condition = listImportObjects != null && listImportObjects.Count > 0;
        if (!condition)
        {
            return false;
        }

        int max = listImportObjects.Count;
        for (int i = 0; i < max; i++)
        {
            Transform trans = listImportObjects[i].obj.transform;
            int numChildren = trans.childCount;
            for (int j = 0; j < numChildren; j++)
            {
                // Each child of a listed root is expected to have a collider.
                Collider collider0 = trans.GetChild(j).gameObject.collider;
                if (!collider0.enabled)
                {
                    listDisabledColliders.Add(collider0);
                }
            }
        }

        max = listDisabledColliders.Count;
        for (int i = 0; i < max; i++)
        {
            listDisabledColliders[i].enabled = true;
        }
        return true;
    }

    /// <summary>
    /// Switches the collected colliders off again and empties the list for the next pick.
    /// </summary>
    private void DisableStoredCollidersAndClearStore()
    {
        for (int i = 0, iMax = listDisabledColliders.Count; i < iMax; i++)
        {
            listDisabledColliders[i].enabled = false;
        }
        listDisabledColliders.Clear();
    }

    /// <summary>
    /// Resolves a pick at a screen position. In paint mode, a click on another child of the
    /// selected root picks that child. Outside paint mode, a click on an unselected tagged root
    /// selects all of it and switches to Moving. Other clicks change nothing and leave
    /// fingerNowSelected at -1.
    /// </summary>
    private void SelectLogical(Vector2 position)
    {
        bool stateWasDoColliders = StoreColliders();
        fingerNowSelected = -1;

        GameObject subGameObject;
        GameObject rootGameObject;
        if (IsUserSelectSomeSubObjects(position,
                       out subGameObject, out rootGameObject))
        {
            bool isSelectedObject = false;
            bool rootObjectIsExist = IsRootObjectExistInList(rootGameObject,
                out isSelectedObject);
            bool condition = rootObjectIsExist && isSelectedObject;
            
            if (isColored && condition && lastSelectedSubObject != subGameObject)
            {
                SelectLogicalSubObject(subGameObject, rootGameObject);
                fingerNowSelected = lastFingerID;
                GUI_DebugConsole.Print("A fingerNowSelected");
            }
            else if (!isSelectedObject && !isColored)
            {
                lastSelectedRootObject = rootGameObject;
                SelectedAllElementRootObject(rootGameObject, materialSelectedAllSubObjects);
                //*******************************************************
                //----------Ставим режим перемещения------------
                SendSetUserManipulation3DModel(UserModeInput.Moving);
                fingerNowSelected = lastFingerID;
                GUI_DebugConsole.Print("B fingerNowSelected");
            }
        }
        if (stateWasDoColliders)
        {
            DisableStoredCollidersAndClearStore();
        }
    }

    /// <summary>
    /// Casts up to 10000 units against layerFbxSubObject only, and the hit's top-level ancestor
    /// must carry tagRootObject. On a tag mismatch both outs are still set, but the result is
    /// false.
    /// </summary>
    private bool IsUserSelectSomeSubObjects(Vector2 position, 
                                            out GameObject subGameObject, 
                                            out GameObject rootGameObject)
    {
        Ray ray = FPCCameraTransform.camera.ScreenPointToRay(position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000.0f, 1 << layerFbxSubObject))
        {
            subGameObject = hit.collider.gameObject;
            rootGameObject = subGameObject.transform.root.gameObject;
            return (rootGameObject.tag == tagRootObject) ? true : false;
        }
        subGameObject = null;
        rootGameObject = null;
        return false;
    }

    /// <summary>
    /// Unhighlights the previous child, putting back its user paint if it has any and otherwise the
    /// materials it had before its highlight, then highlights the new one.
    /// </summary>
    private void SelectLogicalSubObject(GameObject subGameObject, GameObject rootGameObject)
    {
        if (lastSelectedSubObject == null)
        {
            lastSelectedSubObject = subGameObject;
        }
        else
        {
            bool isUserData = IsUserDoColoredSubGo(lastSelectedSubObject);
            Material tempMat2 = GetObjectLastMaterial(lastSelectedSubObject);
            if (isUserData && tempMat2 != null)
            {
                lastMaterials = new Material[]{tempMat2};
            }
            
            lastSelectedSubObject.renderer.materials = lastMaterials;
            lastSelectedSubObject = subGameObject;
        }

        Collider tempCollider = lastSelectedSubObject.collider;
        bool stateTempCollVisible = false;
        // A collider found in listDisabledColliders is on only for this pick, so it counts as
        // disabled.
        for (int i = 0, iMax = listDisabledColliders.Count; i < iMax; i++)
        {
            if (tempCollider == listDisabledColliders[i])
            {
                stateTempCollVisible = true;
                break;
            }
        }

        bool condition = tempCollider.enabled && !stateTempCollVisible;
        if (condition)
        {
            // These sends report the child's collider and renderer state outward. Each stores the
            // mode before forwarding, so a matching call back into OnSetUserManipulation3DModel
            // returns early instead of changing that state. SelectedSubObject is the last mode
            // set.
            SendSetUserManipulation3DModel(UserModeInput.EnableCollisionSelectSubObject);
        }
        else
        {
            SendSetUserManipulation3DModel(UserModeInput.DisableCollisionSelectSubObject);
        }

        bool tempCondition = lastSelectedSubObject.renderer.enabled;
        if (tempCondition)
        {
            SendSetUserManipulation3DModel(UserModeInput.EnableVisibleSelectSubObject);
        }
        else
        {
            SendSetUserManipulation3DModel(UserModeInput.DisableVisibleSelectSubObject);
        }

        // subGameObject is now lastSelectedSubObject, and its current materials are saved for the
        // next switch.
        lastMaterials = subGameObject.renderer.materials;
        subGameObject.renderer.materials = new Material[] { materialSelectedAllSubObjects };

        SendSetUserManipulation3DModel(UserModeInput.SelectedSubObject);
    }

    //^^^^^^^^^^^^^ Для теста Грани отображения треугольников ^^^^^^^^^^^^^^^^^^
    private void StartTogle()
    {
        // Lays out the paint-mode toggle box in GUI pixels and starts with the first option on.
        rectBox = new Rect(30, 10, 180, 130);
        rectTogle1 = new Rect(55, 40, 300, 20);
        rectTogle2 = new Rect(55, 70, 300, 20);
        rectTogle3 = new Rect(55, 100, 300, 20);

        isTogle1 = true;
    }
    /// <summary>
    /// Draws the three paint-mode toggles only while a sub-object mode is on.
    /// </summary>
    private void TogleOnGUI()
    {
        if (isSelectSubObject)
        {
            GUI.Box(rectBox, "Paint mode");

            isTogle1 = GUI.Toggle(rectTogle1, isTogle1, "Only Colored");
            isTogle2 = GUI.Toggle(rectTogle2, isTogle2, "Only Polygons");
            isTogle3 = GUI.Toggle(rectTogle3, isTogle3, "Colored + Polygons");
        }
    }
    /// <summary>
    /// Turning one toggle on turns the other two off and applies that view to the picked child's
    /// stored material. One change is handled per call, checked in order 1, 2, 3, and turning a
    /// toggle off applies nothing.
    /// </summary>
    private void TogleUpdate()
    {
        if (isSelectSubObject)
        {
            if (isTogle1 != lastIsTogle1)
            {
                lastIsTogle1 = isTogle1;
                if (lastIsTogle1)
                {
                    isTogle2 = false;
                    isTogle3 = false;
                    Material tempMat0 = GetObjectLastMaterial(lastSelectedSubObject);
                    if (lastSelectedSubObject != null && tempMat0 != null)
                    {
                        ColoredMode(lastSelectedSubObject, tempMat0);
                    }
                }

            }
            else if (isTogle2 != lastIsTogle2)
            {
                lastIsTogle2 = isTogle2;
                if (lastIsTogle2)
                {
                    isTogle1 = false;
                    isTogle3 = false;
                    Material tempMat0 = GetObjectLastMaterial(lastSelectedSubObject);
                    if (lastSelectedSubObject != null && tempMat0 != null)
                    {
                        PolygonMode(lastSelectedSubObject, tempMat0);
                    }
                }
            }
            else if (isTogle3 != lastIsTogle3)
            {
                lastIsTogle3 = isTogle3;
                if (lastIsTogle3)
                {
                    isTogle1 = false;
                    isTogle2 = false;
                    Material tempMat0 = GetObjectLastMaterial(lastSelectedSubObject);
                    if (lastSelectedSubObject != null && tempMat0 != null)
                    {
                        ColoredAndPolygonMode(lastSelectedSubObject, tempMat0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts back the single stored material and disables the first MonoBehaviour found on the
    /// child, if there is one.
    /// </summary>
    private void ColoredMode(GameObject go, Material lastMaterial)
    {
        go.renderer.materials = new Material[] { lastMaterial };
        MonoBehaviour mono = go.GetComponent<MonoBehaviour>();
        if (mono != null) mono.enabled = false;
    }

    /// <summary>
    /// Adds a SharpScriptWireFrameLineRenderer when the child has no MonoBehaviour, then enables
    /// whichever MonoBehaviour it has.
    /// </summary>
    private void PolygonMode(GameObject go, Material lastMaterial)
    {
        go.renderer.materials = new Material[] { lastMaterial };
        MonoBehaviour mono = go.GetComponent<MonoBehaviour>();
        
        
        if (mono == null)
        {
            mono = go.AddComponent(typeof(SharpScriptWireFrameLineRenderer)) as MonoBehaviour;
        }
        mono.enabled = true;
    }

    /// <summary>
    /// Works like PolygonMode, but puts the stored material in two slots.
    /// </summary>
    private void ColoredAndPolygonMode(GameObject go, Material lastMaterial)
    {
        go.renderer.materials = new Material[] { lastMaterial, lastMaterial };
        MonoBehaviour mono = go.GetComponent<MonoBehaviour>();
        if (mono == null)
        {
            mono = go.AddComponent(typeof(SharpScriptWireFrameLineRenderer)) as MonoBehaviour;
        }
        mono.enabled = true;
    }

    /// <summary>
    /// Searches every listed root's children for go and returns its isUserAction flag, or false if
    /// go is not found.
    /// </summary>
    private bool IsUserDoColoredSubGo(GameObject go)
    {
        for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
        {
            Transform trans0 = listImportObjects[i].obj.transform;
            int childCount = trans0.childCount;
            for (int j = 0; j < childCount; j++)
            {
                GameObject obj = trans0.GetChild(j).gameObject;
                if (obj == go)
                {
                    if (listImportObjects[i].listSubObjectData[j].subObject == obj)
                    {
                        return listImportObjects[i].listSubObjectData[j].isUserAction;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same search and returns the stored material, or null if go is not found.
    /// </summary>
    private Material GetObjectLastMaterial(GameObject go)
    {
        for (int i = 0, iMax = listImportObjects.Count; i < iMax; i++)
        {
            Transform trans0 = listImportObjects[i].obj.transform;
            int childCount = trans0.childCount;
            for (int j = 0; j < childCount; j++)
            {
                GameObject obj = trans0.GetChild(j).gameObject;
                if (obj == go)
                {
                    if (listImportObjects[i].listSubObjectData[j].subObject == obj)
                    {
                        return listImportObjects[i].listSubObjectData[j].storedMaterial;
                    }
                }
            }
        }
        return null;
    }

    //----------------Вызывается один раз в Старте---------------------
    private void ListsHistoryInit()
    {
        // History starts empty; Start calls this once.
        listHistoryBaseType = new Stack<BaseHistory>();
    }
    //----------------Добавление нового элемента в список истории---------------------
    private void AddHistoryMaterialSubObject(GameObject go, 
        Material lastMaterial, DataMaterial dataMaterial)
    {
        AddElementInHistory(go, HistoryType.ColorSubObject, dataMaterial);
    }

    /// <summary>
    /// Pushes the step and enables the Undo button only on the change from empty to non-empty
    /// history; later pushes send nothing.
    /// </summary>
    private void AddElementInHistory(GameObject go, HistoryType historyType, DataMaterial dataMaterial)
    {
        BaseHistory baseHistory;
        baseHistory = new BaseHistory();
        baseHistory.historyType = historyType;
        baseHistory.go = go;
        baseHistory.dataMaterial = dataMaterial;
        listHistoryBaseType.Push(baseHistory);

        //если есть данные в истории то подсвечиваем кнопку Undo
        if (!lastSomethingListSended && listHistoryBaseType.Count > 0)
        { 
            lastSomethingListSended =  true;
            lastNothingListSended = false;
            SendSetUndoButtonUser3DModel(true);
            
        }        
    }
    //----------------Действие пользователя нажавшего кнопку Undo---------------------
    public void ActionUndo()
    {
        // Stack.Pop throws InvalidOperationException on an empty stack, so this expects at least
        // one step in history. The step's object temporarily becomes lastSelectedSubObject while
        // the opposite mode is sent, and the previous pick is restored afterwards.
        isActionUndo = true;
        BaseHistory baseHistory = listHistoryBaseType.Pop();
        GameObject selectedSubObject = lastSelectedSubObject;
        lastSelectedSubObject = baseHistory.go;
        switch (baseHistory.historyType)
        {
            // The sent mode is the opposite of the recorded one. When it reaches
            // OnSetUserManipulation3DModel, isActionUndo lets it through, and the
            // State...FromSelectLastSubObject methods apply it to the step's object without
            // recording a new step.
            case HistoryType.CollisionOn:
                SendSetUserManipulation3DModel(UserModeInput.DisableCollisionSelectSubObject);
                break;
            case HistoryType.CollisionOff:
                SendSetUserManipulation3DModel(UserModeInput.EnableCollisionSelectSubObject);
                break;
            case HistoryType.InvisibleOn:
                SendSetUserManipulation3DModel(UserModeInput.DisableVisibleSelectSubObject);
                break;
            case HistoryType.InvisibleOff:
                SendSetUserManipulation3DModel(UserModeInput.EnableVisibleSelectSubObject);
                break;
            // Paint undo makes the recorded previous material the new one, broadcasts it with this
            // as sender and applies it here directly. No history entry is added on this path.
            case HistoryType.ColorSubObject:
                DataSetSubObject dataSetSubObject;
                dataSetSubObject = new DataSetSubObject();
                dataSetSubObject.IDlastMaterial = -1;
                dataSetSubObject.IDnewMaterial = baseHistory.dataMaterial.lastIDElement;
                dataSetSubObject.lastMaterial = null;
                dataSetSubObject.newMaterial = baseHistory.dataMaterial.lastMaterial;
                dataSetSubObject.go = baseHistory.go;
                dataSetSubObject.sender = this;
                Controllers.SetColorSubObject(dataSetSubObject);
                SetNewMaterial(dataSetSubObject.go, dataSetSubObject.newMaterial, dataSetSubObject.IDnewMaterial);
                isActionUndo = false;
                break;
            case HistoryType.TextureSubObject:
                break;
        }
        lastSelectedSubObject = selectedSubObject;
        // Disables the Undo button once history is empty.
        if (!lastNothingListSended && listHistoryBaseType.Count < 1)
        {
            lastNothingListSended = true;
            lastSomethingListSended = false;
            SendSetUndoButtonUser3DModel(false);
        }
    }
    //----------------Отчистка истории ввода с выключением кнопки Undo---------------------
    private void ClearHistory()
    {
        // Empties history and disables the Undo button unless it was already reported off.
        listHistoryBaseType.Clear();
        if (!lastNothingListSended)
        {
            lastNothingListSended = true;
            lastSomethingListSended = false;
            SendSetUndoButtonUser3DModel(false);
        }
    }

    /// <summary>
    /// Moves only the top-left corners of ra, rb and rc to A, B and C.
    /// </summary>
    private void UpdateVisio(Vector2 A, Vector2 B, Vector2 C)
    {
        ra.x = A.x;
        ra.y = A.y;
        rb.x = B.x;
        rb.y = B.y;
        rc.x = C.x;
        rc.y = C.y;
    }
}
