/*
 * Lets the user browse folders, pick an .fbx file, and spawn a GameObject for it in front of a
 * camera, all inside a resizable IMGUI window. OpenDirectory fills currentFolders and
 * currentFiles, and OnGUI draws them through one of two window functions, chosen by isTouchMode as
 * set in OnChangeInput. With the mouse, a button press or a MouseUp on a row label acts at once.
 * With touch, the Repaint pass records which row the touch started on, and OnTouchElement acts on
 * that row only when the touch ends without dragging. UpdateToucheZone keeps the resize handle,
 * the inner scroll rect and the rect reported to Controllers in step with the window rect. A path
 * that is neither an existing directory nor a logical drive makes the list show the drives
 * instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class PanelFileBrowser : MonoBehaviour
{
	/// <summary>
	/// Supplies material ID 0, which becomes the only user material of every loaded object.
	/// </summary>
	public ViewColorPanel viewColorPanel;
	public Material materialSelected;
	public Material materialTransparent;
	/// <summary>
	/// Window rect in GUI screen coordinates, with y growing downward. GUI.Window may move it each
	/// frame, and resizing keeps width and height at 50 or more.
	/// </summary>
	public Rect _rectFileBrowserWindow;
	
	public string defaultPathEditor;
	public string defaultPathWindows;
	public string defaultPathAndroid;
	
	/// <summary>
	/// Screen-space rect of the scrolling list, 10 pixels narrower than rectArea. Only touches
	/// inside it can start a drag-scroll.
	/// </summary>
	private Rect _innerRectFileBrowserWindow;
		
	/// <summary>
	/// Content area relative to the window, kept at offset (40,40) with width window-70 and height
	/// window-60.
	/// </summary>
	public Rect rectArea;
	public GUISkin guiSkin;
	public Rect btnRect;
	
	/// <summary>
	/// Offsets and extra size applied by DrawRectangle to the box drawn around a row.
	/// selectedBoxMergeFolder plays the same part for DrawRectangleFolder.
	/// </summary>
	public Rect selectedBoxMerge;
	public Rect selectedBoxMergeFolder;
	
	public Texture2D defaultIconRootFolder;
	public Texture2D defaultIconFolder;
	public Texture2D defaultIconFBX;	
	public int layerFbxSubObject = 10;
	/// <summary>
	/// Spawned objects are placed 15 units ahead of this transform, and its camera is handed to the
	/// FBX component.
	/// </summary>
	public Transform targetCameraTransform;
	
	private Touch touch;
	private Touch currentTouch;
	private Vector2 fingerPosition;
	
	private bool startLerp = false;
	private float _min;
	private float _max;
	
	private GUIContent guiContent;
	private GUIContent guiContentFolderBack;
	private GUIContent guiContentFBX;
	
	private string[] currentLogicalDrivers;
	private string lastFolderPath;
	private string _pathtextFieldString;
	/// <summary>
	/// Width and height of every row icon, taken from defaultIconFolder's width in Start.
	/// </summary>
	private float FileIconSize;
	
	/// <summary>
	/// Square of side dragWidthAndHeight at the window's bottom-right corner, in screen
	/// coordinates. A press inside it starts a resize.
	/// </summary>
	private Rect dragRect;
	private Rect rectDragHeader;
	private Rect lastRect;
	
	/// <summary>
	/// Only y is driven from code. In MultiTouch mode FixedUpdate lerps it toward endXPosition,
	/// which also holds a vertical value.
	/// </summary>
	private Vector2 _scrollPositionBottomCenterPanel = new Vector2();
    private Vector2 mouse = new Vector2();
    private Vector2 startPoint = new Vector2();
    
    private bool resize = false;
    public float dragWidthAndHeight = 60;
        
    /// <summary>
    /// Set on a Moved touch inside the list and cleared on Began. While it is set, row selection
    /// and button presses are ignored, so a swipe does not open anything.
    /// </summary>
    private bool isDragText= false;

   	/// <summary>
   	/// Both lists are cleared and rebuilt by every OpenDirectory call. Drawing stops at the first
   	/// entry with a null fullPath.
   	/// </summary>
   	private List<Folder> currentFolders = new List<Folder>();
	private List<File> currentFiles = new List<File>();
	private struct Folder
	{
		public string shortName;
		public string fullPath;
		public Texture2D iconFolder;
	}
	private struct File
	{
		public bool isFBX;
		public string shortName;
		public string fullPath;
		public Texture2D iconFolder;
	}
	
	/// <summary>
	/// Guards OpenDirectory against re-entry. Catch blocks elsewhere also reset it so a failure
	/// cannot leave browsing locked.
	/// </summary>
	private bool busyUpdate = false;
	/// <summary>
	/// True while the list holds drive roots instead of a folder's contents. The back row is hidden
	/// in that state.
	/// </summary>
	private bool isLocalDisks = false;
	
	/// <summary>
	/// Used as the Lerp factor. At 1.0, FixedUpdate jumps straight to endXPosition.
	/// </summary>
	private float scrollVelocity;
	private float endXPosition;
	
	private float lastDeltaTime;
	private float lastDeltaPosition;
	
	private ControllersScreenMode controllersMode;
	
	public Rect testRect;
	public Rect testRect2;
	
	public Rect rectstr1;
	public Rect rectstr2;

	/// <summary>
	/// Scales swipe speed in pixels per second into scroll distance in OnTouchElement.
	/// </summary>
	public float valueTime;	
	public float valueTime2;
		
	/// <summary>
	/// Screen rect of the row a touch started on, and the path that row stands for. Both are set in
	/// the touch Repaint pass and consumed in OnTouchElement.
	/// </summary>
	private Rect selectedRect;
	private string selectedData;
	
	private Vector2 currentPositionTouch;
	/// <summary>
	/// First touch position with y flipped to GUI coordinates, compared against row rects in
	/// WindowFunctionMultiTouch.
	/// </summary>
	private Vector2 currentInvertPositionTouch;
	
	/// <summary>
	/// Phase flags of the latest first touch, set in OnTouchElement and read by the touch window
	/// function.
	/// </summary>
	private bool isBeginOrStateTouch;
	private bool isEndOrCancelTouch;
	/// <summary>
	/// isSelectedRect marks a pending row selection. isOpenDir or isLoadFBX says whether it opens a
	/// folder or loads a file.
	/// </summary>
	private bool isSelectedRect;
	private bool isOpenDir;
	private bool isLoadFBX;
	
	public int touchLayer;
	public Rect touchRect;
	private bool isTouchMode;
	
	public Texture2D icoExit;
	public GUIStyle btnStyle;
	
	/// <summary>
	/// Rederives the handle position (its size is kept), touchRect and the inner list rect from the
	/// window rect. It then reports touchRect and the enabled state to Controllers, so it must run
	/// after any change to the window rect.
	/// </summary>
	private void UpdateToucheZone()
	{
		dragRect.x = _rectFileBrowserWindow.x + _rectFileBrowserWindow.width - dragWidthAndHeight;
		dragRect.y = _rectFileBrowserWindow.y + _rectFileBrowserWindow.height - dragWidthAndHeight;
		
		touchRect = _rectFileBrowserWindow;
		_innerRectFileBrowserWindow = new Rect(_rectFileBrowserWindow.x + rectArea.x, _rectFileBrowserWindow.y + rectArea.y, rectArea.width - 10, rectArea.height);
		
		Controllers.UpdateSpecialRectangles(touchLayer, enabled, touchRect);
	}
	
	/// <summary>
	/// Only the first touch is read. On release it completes the row selection made during the GUI
	/// Repaint pass.
	/// </summary>
	public void OnTouchElement(Touch[] touches)
	{
		if (!enabled)
			return;
		try
		{	
			currentTouch = touches[0];
			
			Vector2 currentTouchPosition = currentTouch.position;
			// Touch y grows upward and GUI y grows downward, so y is flipped before comparing
			// against GUI rects.
			currentTouchPosition.y = Screen.height - currentTouchPosition.y;
			
			currentInvertPositionTouch = currentTouchPosition;
			
			if (_innerRectFileBrowserWindow.Contains(currentTouchPosition))
			{									
				if (currentTouch.phase == TouchPhase.Began)
				{				
					isDragText=false;									
				}
				else if (currentTouch.phase == TouchPhase.Moved)									
				{
					isDragText = true;
					
					lastDeltaTime = currentTouch.deltaTime;
					lastDeltaPosition = currentTouch.deltaPosition.y;
					// The target scroll is the current scroll plus swipe speed times valueTime.
					// For example, 12 px over 0.02 s is 600 px/s, and with valueTime 0.1 that adds
					// 60 to the scroll.
					endXPosition = _scrollPositionBottomCenterPanel.y + lastDeltaPosition / lastDeltaTime * valueTime;
					
					scrollVelocity = 1.0f;
				}
				
			}
			
			isBeginOrStateTouch = currentTouch.phase == TouchPhase.Began || currentTouch.phase == TouchPhase.Stationary;
			isEndOrCancelTouch = currentTouch.phase == TouchPhase.Canceled || currentTouch.phase == TouchPhase.Ended;
											
			// Acts only when the touch has ended or been canceled, was not a drag, a row was
			// chosen at its start, and the finger is still over that row.
			if (!isDragText && !isBeginOrStateTouch && isEndOrCancelTouch && isSelectedRect && selectedRect.Contains(currentTouchPosition))
			{
				isEndOrCancelTouch = false;
								
				if (isOpenDir)
				{								
					isOpenDir = false;
					GUI_DebugConsole.Print("OpenDirectory");
					OpenDirectory(selectedData);				
				}
				else if (isLoadFBX)
				{
					isLoadFBX = false;
					GUI_DebugConsole.Print("LoadObjects");
					LoadObjects(selectedData);
				}
				// Clears every selection flag so the next touch starts a fresh selection.
				isSelectedRect = false;
				isBeginOrStateTouch = false;
				isEndOrCancelTouch = false;
			}			
		}
		catch (System.Exception exception)
		{
			GUI_DebugConsole.Print(exception.ToString());
			
			GUI_DebugConsole.Print("135 PanelFileBrowser.cs " + exception.ToString());
			// Unlocks OpenDirectory in case the failure happened inside it.
			busyUpdate = false;
		}		
	}
	
	/// <summary>
	/// Drops any resize in progress and any pending selection, so a lifted finger cannot fire a
	/// stale action later.
	/// </summary>
	public void OnNoTouches()
	{
		resize = false;
		
		isSelectedRect = false;
		isBeginOrStateTouch = false;
		isEndOrCancelTouch = false;
		isOpenDir = false;
		isLoadFBX = false;
	}
	
	/// <summary>
	/// Scrolls back to the top. In touch mode it reports the now-enabled state to Controllers
	/// through UpdateToucheZone.
	/// </summary>
	void OnEnable()
	{
		try
		{	
			ResetLerpPosition();
			if (isTouchMode)
			UpdateToucheZone();
		}
		catch (System.Exception exception)
		{
			GUI_DebugConsole.Print("154 PanelFileBrowser.cs " + exception.ToString());		
		}
	}
	
	/// <summary>
	/// Same as OnEnable, but here enabled is already false, so Controllers is told the panel's
	/// touch rect is inactive.
	/// </summary>
	void OnDisable()
	{
		
		try
		{
			ResetLerpPosition();
			if (isTouchMode)
			UpdateToucheZone();
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("163 PanelFileBrowser.cs " + exception.ToString());
		}
	}
	
	/// <summary>
	/// OneTouch and MultiTouch both select the touch window function, but only MultiTouch drives
	/// the resize in Update and the scroll lerp in FixedUpdate.
	/// </summary>
	public void OnChangeInput(ControllersScreenMode controllersMode)
	{
		this.controllersMode = controllersMode;
			
		switch (controllersMode)
		{
			case ControllersScreenMode.MouseCursorAndKeyBoard:			
				isTouchMode = false;			
			break;			
			
			case ControllersScreenMode.OneTouch:				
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
	
	/// <summary>
	/// Centers a window at 70% of the screen. For 1920x1080 that gives window (288,162,1344,756),
	/// rectArea (40,40,1274,696), inner rect (328,202,1264,696) and, with a handle size of 60,
	/// dragRect (1572,858,60,60).
	/// </summary>
	public void OnSetDefaultPosition()
	{			
		try
		{	
			ResetLerpPosition();
			
			float _width = Screen.width / 100f * 70f;
						
			float _height = Screen.height / 100f * 70f;
			
			float _x = (Screen.width - _width) / 2;
			float _y = (Screen.height - _height) / 2;
			
			_rectFileBrowserWindow = new Rect(_x, _y, _width, _height);
			rectArea = new Rect(40, 40, _width - 70, _height - 60);
					
			_innerRectFileBrowserWindow = new Rect(_rectFileBrowserWindow.x + rectArea.x, _rectFileBrowserWindow.y + rectArea.y, rectArea.width - 10, rectArea.height);

			dragRect = new Rect(_rectFileBrowserWindow.x + _rectFileBrowserWindow.width - dragWidthAndHeight, _rectFileBrowserWindow.y + _rectFileBrowserWindow.height - dragWidthAndHeight, dragWidthAndHeight, dragWidthAndHeight);		
			// A 20-pixel strip along the top, wide enough for any window, used as the title drag
			// area by GUI.DragWindow.
			rectDragHeader = new Rect(0, 0, 10000, 20);
			
			UpdateToucheZone();
		}
		catch (System.Exception exception)
		{					
			GUI_DebugConsole.Print("215 PanelFileBrowser.cs " + exception.ToString());
		}
	}
			
	/// <summary>
	/// Toggling enabled fires OnEnable or OnDisable and stops or starts OnGUI, Update and
	/// FixedUpdate.
	/// </summary>
	public void OnSetShowFBXImporterBrowser(bool state)
	{				
		enabled = state;	
	}
	
	/// <summary>
	/// Hiding is requested through Controllers. The panel itself changes enabled only in
	/// OnSetShowFBXImporterBrowser.
	/// </summary>
	private void SendSetShowFBXImporterBrowser(bool state)
	{		
		Controllers.SetShowFBXImporterBrowser(state);		
	}
		
	/// <summary>
	/// Icon size and GUIContent objects must be set before the first OnGUI. The layout matches
	/// OnSetDefaultPosition, and the Android default path is the one opened here.
	/// </summary>
	void Start()
	{			
		try
		{
			ResetLerpPosition();

			FileIconSize = defaultIconFolder.width;			
			
			guiContent = new GUIContent(defaultIconFolder);
			guiContentFolderBack = new GUIContent(defaultIconRootFolder);
			guiContentFBX = new GUIContent(defaultIconFBX);
			
			float _width = Screen.width / 100f * 70f;
						
			float _height = Screen.height / 100f * 70f;
			
			float _x = (Screen.width - _width) / 2;
			float _y = (Screen.height - _height) / 2;
			
			_rectFileBrowserWindow = new Rect(_x, _y, _width, _height);
			
			rectArea = new Rect(40, 40, _width - 70, _height - 60);
					
			_innerRectFileBrowserWindow = new Rect(_rectFileBrowserWindow.x + rectArea.x, _rectFileBrowserWindow.y + rectArea.y, rectArea.width - 10, rectArea.height);

			dragRect = new Rect(_rectFileBrowserWindow.x + _rectFileBrowserWindow.width - dragWidthAndHeight, _rectFileBrowserWindow.y + _rectFileBrowserWindow.height - dragWidthAndHeight, dragWidthAndHeight, dragWidthAndHeight);		
			mouse = new Vector2();
			rectDragHeader = new Rect(0, 0, 10000, 20);
			
			_pathtextFieldString = defaultPathAndroid;
			OpenDirectory(_pathtextFieldString);
		
			UpdateToucheZone();
		}
		catch (System.Exception exception)
		{
			GUI_DebugConsole.Print("279  " + exception.ToString());
			
			busyUpdate = false;
		}
	}
		
	void Update()
	{		
		
		try
		{
			
			
			// GUI.Window can move the window while dragging, so touchRect and the dependent rects
			// are refreshed whenever they no longer match.
			if (!IsCompareRects(touchRect, _rectFileBrowserWindow))
				{					
					UpdateToucheZone();
				}
			switch (controllersMode)
			{			
				case ControllersScreenMode.MouseCursorAndKeyBoard:				
				break;
			
				case ControllersScreenMode.OneTouch:								
				break;
			
				case ControllersScreenMode.MultiTouch:
				
					if (Input.touchCount > 0)
					{			
						Touch firstTouch = Input.GetTouch(0);
						
						Vector2 touchPosition = firstTouch.position;
						touchPosition.y = Screen.height - touchPosition.y;					
						
						// Only MultiTouch mode resizes here. The mouse resize lives in
						// WindowFunctionMouseCursorAndKeyBoard.
						switch (firstTouch.phase)
						{							
							case TouchPhase.Began:								
							
								if (dragRect.Contains(touchPosition))
								{
									resize = true;
									startPoint = touchPosition;
								}
								break;
								
							case TouchPhase.Moved:							
							
								if (resize)
								{
									// Each Moved adds only the change since the last event,
									// because startPoint moves along. A move from x 1000 to 1030
									// widens the window by 30.
									_rectFileBrowserWindow.width += (touchPosition.x - startPoint.x);
									_rectFileBrowserWindow.width = Mathf.Max(50, _rectFileBrowserWindow.width);
									startPoint.x = touchPosition.x;
									
									_rectFileBrowserWindow.height += (touchPosition.y - startPoint.y);
									_rectFileBrowserWindow.height = Mathf.Max(50, _rectFileBrowserWindow.height);
									startPoint.y = touchPosition.y;
									
									// The inner area follows the new window size with the same
									// 40-pixel offset and 70/60 margins used at startup.
									rectArea.x=40;
									rectArea.y=40;
									rectArea.width = _rectFileBrowserWindow.width - 70;
									rectArea.height = _rectFileBrowserWindow.height - 60;
									
									UpdateToucheZone();
								}								
								break;								
							
							case TouchPhase.Canceled:							
							case TouchPhase.Ended:
							
								resize = false;										
								break;																	
						}						
					}
					break;			
			}
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("387 " + exception.ToString());
			busyUpdate = false;
		}
	}
	
	void FixedUpdate()
	{
		switch (controllersMode)
		{			
			case ControllersScreenMode.MouseCursorAndKeyBoard:				
			break;
			
			case ControllersScreenMode.OneTouch:
			break;
			
			case ControllersScreenMode.MultiTouch:												
								
				// Mathf.Lerp clamps its factor to 0..1. With scrollVelocity at 1 the scroll
				// reaches the target in one fixed step.
				if (endXPosition != _scrollPositionBottomCenterPanel.y)
				{
					_scrollPositionBottomCenterPanel.y = Mathf.Lerp(
						_scrollPositionBottomCenterPanel.y,
						endXPosition,
						scrollVelocity);			
				}			
			break;
		}
	}
	
	void OnGUI()
	{				
		try
		{
			// The returned rect carries any move made by GUI.DragWindow. The cast gives the
			// conditional expression a delegate type.
			_rectFileBrowserWindow = GUI.Window (0, _rectFileBrowserWindow, isTouchMode ? (GUI.WindowFunction)WindowFunctionMultiTouch : WindowFunctionMouseCursorAndKeyBoard, "Import 3D-Object/Mesh (*.fbx)", guiSkin.window);			
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("431 PanelFileBrowser.cs " + exception.ToString());
		}			
	}
	
	/// <summary>
	/// Exact comparison of all four float fields. Any drift at all counts as a change.
	/// </summary>
	private bool IsCompareRects(Rect r1, Rect r2)
	{
		return r1.x == r2.x && r1.y == r2.y && r1.width == r2.width && r1.height == r2.height;
	}
	
	
	/// <summary>
	/// Draws a box around the last laid-out row, stretched to the content width and padded by
	/// selectedBoxMerge.
	/// </summary>
	private void DrawRectangle(Rect rect)
	{
		try
		{		
		
			rect.x = rect.x - selectedBoxMerge.x;
			rect.y = lastRect.y - selectedBoxMerge.y;
			
			rect.width = rectArea.width + selectedBoxMerge.width;
			rect.height = rect.height + selectedBoxMerge.height;
				
			GUI.Box(rect, "");
		}
		catch (System.Exception exception)
		{
			GUI_DebugConsole.Print("456 PanelFileBrowser.cs " + exception.ToString());
		}
	}
	
	private void DrawRectangleFolder(Rect rect)
	{
		try
		{				
			rect.x = rect.x - selectedBoxMergeFolder.x;
			rect.y = lastRect.y - selectedBoxMergeFolder.y;
			
			rect.width = rectArea.width + selectedBoxMergeFolder.width;
			rect.height = rect.height + selectedBoxMergeFolder.height;
				
			GUI.Box(rect, "");
		}
		catch (System.Exception exception)
		{
			GUI_DebugConsole.Print("469 PanelFileBrowser.cs " + exception.ToString());
		}
	}
		
	/// <summary>
	/// OnGUI runs several times per frame, once per event. Because startPoint is updated after each
	/// step, repeated calls in one frame add no extra size.
	/// </summary>
	private void WindowFunctionMouseCursorAndKeyBoard (int windowID)
	{
		try
		{	
		
			if (Input.GetMouseButton(0))
			{
				mouse.x = Input.mousePosition.x;
				mouse.y = Screen.height - Input.mousePosition.y;
				
				// The first frame the button is held inside the handle only records the start.
				// Later frames, even outside the handle, apply the deltas until the button is
				// released.
				if (dragRect.Contains(mouse) && !resize)
				{
					resize = true;
					startPoint = mouse;				
				}
				else if (resize)
				{
					_rectFileBrowserWindow.width += (mouse.x - startPoint.x);
					_rectFileBrowserWindow.width = Mathf.Max(50, _rectFileBrowserWindow.width);
					startPoint.x = mouse.x;
					
					// Вычисляем высоту всей области:
					_rectFileBrowserWindow.height += (mouse.y - startPoint.y);
					_rectFileBrowserWindow.height = Mathf.Max(50, _rectFileBrowserWindow.height);
					startPoint.y = mouse.y;
					
					// Обновляем размер внутренней области:					
					rectArea.x=40;
					rectArea.y=40;
					rectArea.width = _rectFileBrowserWindow.width - 70;
					rectArea.height = _rectFileBrowserWindow.height - 60;
					
					UpdateToucheZone();
				}
			}
			else
			{
				if (resize)
				{
					resize = false;
				}
			}
		
			GUI.DragWindow(rectDragHeader);		
			
			GUILayout.BeginArea(rectArea);
			GUILayout.BeginVertical();
			
			_scrollPositionBottomCenterPanel = GUILayout.BeginScrollView(_scrollPositionBottomCenterPanel);

			GUILayout.BeginVertical();	
			
			// Set once the back action has replaced the lists, so the old entries are not drawn in
			// this pass.
			bool exitLoop = false;
			
			if (!isLocalDisks)
			{				
				GUILayout.BeginHorizontal();	
				if (GUILayout.Button(guiContentFolderBack, string.Empty, GUILayout.Width(FileIconSize), GUILayout.Height(FileIconSize)))
				{	
					lastFolderPath = GetPreviousPathDirectory(_pathtextFieldString);
					
					OpenDirectory(lastFolderPath);
					exitLoop = true;
				}
				else
				{
					GUILayout.Label(_pathtextFieldString, guiSkin.label);
					lastRect = GUILayoutUtility.GetLastRect();

					// Releasing the mouse over the path label also goes up one level.
					if (lastRect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseUp)
					{		
						lastFolderPath = GetPreviousPathDirectory(_pathtextFieldString);
						
						OpenDirectory(lastFolderPath);
						exitLoop = true;
					}
				}
				GUILayout.EndHorizontal();		
			}
			
			if (!exitLoop)
			{
				foreach (Folder f in currentFolders)
				{
					if ( f.fullPath == null )
					{
						break;
					}
					
					GUILayout.BeginHorizontal();
					
					if (GUILayout.Button(guiContent, string.Empty, GUILayout.Width(FileIconSize), GUILayout.Height(FileIconSize)))
					{	
						// OpenDirectory rebuilds currentFolders while this foreach enumerates it.
						// The loop must stop at once, and EndHorizontal keeps the layout groups
						// balanced.
						OpenDirectory(f.fullPath);
						
						GUILayout.EndHorizontal();
						break;
					}				
					GUILayout.Label(f.shortName, guiSkin.label);
					lastRect = GUILayoutUtility.GetLastRect();
				
					if (lastRect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseUp)
					{	
						OpenDirectory(f.fullPath);			
						GUILayout.EndHorizontal();					
						break;	
					}
					GUILayout.EndHorizontal();
				}			

				foreach (File f in currentFiles)
				{
					if ( f.fullPath == null )
					{
						break;
					}				
					
					GUILayout.BeginHorizontal();
					
					if (GUILayout.Button(guiContentFBX, string.Empty, GUILayout.Width(FileIconSize), GUILayout.Height(FileIconSize)))
					{				
						// LoadObjects leaves the lists untouched, so the loop does not need to
						// stop here.
						LoadObjects(f.fullPath);
					}				
					GUILayout.Label(f.shortName, guiSkin.label);
					lastRect = GUILayoutUtility.GetLastRect();
				
					if (lastRect.Contains(Event.current.mousePosition) && Event.current.type == EventType.MouseUp)
					{	
						LoadObjects(f.fullPath);
					}
					GUILayout.EndHorizontal();
				}
			}
			
			GUILayout.EndVertical();
			GUILayout.EndScrollView();
			
			if (GUILayout.Button("Cancel", guiSkin.button, GUILayout.Height(30)))
			{				
				SendSetShowFBXImporterBrowser(false);
			}

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("659 PanelFileBrowser.cs " +exception.ToString());
		}				
	}
	
	private void UpdateLastSelected()
	{
	}
	
	/// <summary>
	/// Buttons still fire unless a drag is under way. Label rows are hit-tested against the touch
	/// position instead of using GUI events.
	/// </summary>
	private void WindowFunctionMultiTouch (int windowID)
	{
		try
		{		
			GUI.DragWindow(rectDragHeader);		
			
			GUILayout.BeginArea(rectArea);
			GUILayout.BeginVertical();
			
			_scrollPositionBottomCenterPanel = GUILayout.BeginScrollView(_scrollPositionBottomCenterPanel);

			GUILayout.BeginVertical();	
			
			bool exitLoop = false;
			
			if (!isLocalDisks)
			{				
				GUILayout.BeginHorizontal();	
				if (GUILayout.Button(guiContentFolderBack, string.Empty, GUILayout.Width(FileIconSize), GUILayout.Height(FileIconSize)) && !isDragText)
				{	
					lastFolderPath = GetPreviousPathDirectory(_pathtextFieldString);
					
					OpenDirectory(lastFolderPath);
					exitLoop = true;
				}
				else
				{
					GUILayout.Label(_pathtextFieldString, guiSkin.label);								
					
					if (!isOpenDir && !isDragText && !isSelectedRect)
					{
						// GetLastRect returns the real rect only during Repaint, so selection is
						// decided in that pass.
						if (isBeginOrStateTouch && Event.current.type == EventType.Repaint)
						{
							lastRect = GUILayoutUtility.GetLastRect();
							// Converts the area-local rect to screen space. A label at local y 120
							// with rectArea.y 40, window y 162 and scroll 50 lands at screen y
							// 272.
							lastRect.x += rectArea.x + _rectFileBrowserWindow.x;
							lastRect.y += rectArea.y + _rectFileBrowserWindow.y - _scrollPositionBottomCenterPanel.y;
							
							// Every row assigns the hit result. Once a row is hit, the
							// !isSelectedRect guard keeps later rows from overwriting it.
							isSelectedRect = lastRect.Contains(currentInvertPositionTouch);
										
							if (isSelectedRect)
							{
								selectedRect = lastRect;
								lastFolderPath = GetPreviousPathDirectory(_pathtextFieldString);
								selectedData = lastFolderPath;
								isOpenDir = true;
								isLoadFBX = false;
								GUI_DebugConsole.Print("Back = " + selectedData);
							}
						}
					}
				}
							
				GUILayout.EndHorizontal();		
			}
			
			if (!exitLoop)
			{
				foreach (Folder f in currentFolders)
				{
					if ( f.fullPath == null )
					{
						break;
					}
					
					GUILayout.BeginHorizontal();
					
					if (GUILayout.Button(guiContent, string.Empty, GUILayout.Width(FileIconSize), GUILayout.Height(FileIconSize)) && !isDragText)
					{	
						OpenDirectory(f.fullPath);
						
						GUILayout.EndHorizontal();
						break;
					}				
					GUILayout.Label(f.shortName, guiSkin.label);
					
						if (!isOpenDir && !isDragText && !isSelectedRect)
						{									
							if (isBeginOrStateTouch && Event.current.type == EventType.Repaint)
							{
								lastRect = GUILayoutUtility.GetLastRect();
								lastRect.x += rectArea.x + _rectFileBrowserWindow.x;
								lastRect.y += rectArea.y + _rectFileBrowserWindow.y - _scrollPositionBottomCenterPanel.y;
								
								isSelectedRect = lastRect.Contains(currentInvertPositionTouch);
						
								if (isSelectedRect)
								{
									selectedRect = lastRect;
									selectedData = f.fullPath;
									isOpenDir = true;
									isLoadFBX = false;
									GUI_DebugConsole.Print("Open folder = " + selectedData);								
								}						
							}						
						
						}
					GUILayout.EndHorizontal();					
				}			

				foreach (File f in currentFiles)
				{
					if ( f.fullPath == null )
					{
						break;
					}				
					
					GUILayout.BeginHorizontal();
					
					if (GUILayout.Button(guiContentFBX, string.Empty, GUILayout.Width(FileIconSize), GUILayout.Height(FileIconSize)) && !isDragText)
					{				
						LoadObjects(f.fullPath);
					}				
					GUILayout.Label(f.shortName, guiSkin.label);
					
					
					// File rows are guarded by isLoadFBX, where folder rows use isOpenDir.
					if (!isLoadFBX && !isDragText  && !isSelectedRect)
					{
						if (isBeginOrStateTouch && Event.current.type == EventType.Repaint)
						{							
							lastRect = GUILayoutUtility.GetLastRect();
							lastRect.x += rectArea.x + _rectFileBrowserWindow.x;
							lastRect.y += rectArea.y + _rectFileBrowserWindow.y - _scrollPositionBottomCenterPanel.y;
							
							isSelectedRect = lastRect.Contains(currentInvertPositionTouch);
						
							if (isSelectedRect)
							{
								selectedRect = lastRect;
								selectedData = f.fullPath;
								isOpenDir = false;
								isLoadFBX = true;
								GUI_DebugConsole.Print("LoadFBX, selectedData = " + selectedData + "lastFolderPath = " + lastFolderPath);							
							}
						}					
					}
					GUILayout.EndHorizontal();
				}
			}
			
			GUILayout.EndVertical();
			GUILayout.EndScrollView();				
			if (GUILayout.Button(icoExit, btnStyle))
			{	
				SendSetShowFBXImporterBrowser(false);
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();			
		}
		catch (System.Exception exception)
		{
			GUI_DebugConsole.Print("810 " + exception.ToString());
		}		
	}	
	
	/// <summary>
	/// Both the scroll and its lerp target are zeroed, so FixedUpdate does not drag the view back
	/// to an old target.
	/// </summary>
	private void ResetLerpPosition()
	{
		_scrollPositionBottomCenterPanel.y = 0;
		endXPosition = 0;		
	}
		
	/// <summary>
	/// Refreshes currentLogicalDrivers, which OpenDirectory reads next. The match is an exact
	/// string comparison, so a trailing separator matters. Any exception yields false.
	/// </summary>
	public bool LogicalDriverExists(string currentDriverPath)
	{
		try
		{
			currentLogicalDrivers = Directory.GetLogicalDrives();
			
			foreach(string str in currentLogicalDrivers) 
			{
				if ( str == currentDriverPath)
				{
					return true;
				}
			}			
		}
		catch (System.Exception exception)
		{
			GUI_DebugConsole.Print("942 PanelFileBrowser.cs " + exception.ToString());
		}
		
		return false;
	}
		
	public void OpenDirectory(string path)
	{		
	
		GUI_DebugConsole.Print("In function OpenDirectory" + path);
		
		try
		{
			// Scrolls back to the top even when the call is then rejected as busy.
			ResetLerpPosition();
						
			if (busyUpdate)
			{
				return;
			}
			
			busyUpdate = true;
			
			isLocalDisks = false;		
			
			_pathtextFieldString = path;
			
			currentFolders.Clear();
			currentFiles.Clear();
			
			// Short-circuit evaluation means the drive check, and the refresh of
			// currentLogicalDrivers, runs only when the path is not a directory. The loop below
			// depends on that refresh. Non-paths such as "Disks:" therefore show the drive list.
			if (!Directory.Exists(path) && !LogicalDriverExists(path))
			{
				isLocalDisks = true;
				
				foreach(string str in currentLogicalDrivers) 
				{
					Folder fd = new Folder();
					fd.shortName = str;
					fd.fullPath = str;
					fd.iconFolder =	defaultIconFolder;
					currentFolders.Add(fd);
				}
				busyUpdate = false;
				return;
			}			
				
			var dirs = Directory.GetDirectories(path);
			
			foreach (string str in dirs)
			{			
				var di = new System.IO.DirectoryInfo(str);							
				
				// Reparse points, system folders and hidden folders are left out of the list.
				if (((di.Attributes & FileAttributes.ReparsePoint) != 0) || ((di.Attributes & FileAttributes.System) != 0) || ((di.Attributes & FileAttributes.Hidden) != 0))
				{
					continue;
				}
				Folder fd = new Folder();
				fd.shortName = di.Name;
				fd.fullPath = di.FullName;
				fd.iconFolder =	defaultIconFolder;
				currentFolders.Add(fd);
			}			
						
			var currentFilesInDirectory = Directory.GetFiles(path);								
			
			foreach (string file in currentFilesInDirectory)
			{
				// Files are kept only if their name ends in .fbx, in any letter case.
				if (file.EndsWith(".fbx", System.StringComparison.CurrentCultureIgnoreCase))
				{
					var fi = new System.IO.FileInfo(file);			
					File fl;
					fl = new File();
					fl.shortName = fi.Name;
					fl.fullPath = fi.FullName;						
					fl.iconFolder =	defaultIconFBX;
					currentFiles.Add(fl);
				}		
			}		
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("_____884" + exception.ToString());
			busyUpdate = false;
		}
		// Runs after both success and failure, since the catch does not return.
		busyUpdate = false;			
	}
	
	/// <summary>
	/// Walks up one separator at a time until it finds an existing folder, and returns "Disks:"
	/// when the next parent would be a drive root. For "C:\\Models\\Cars", "C:\\Models\\" is not a
	/// drive and "C:\\Models" exists, so that is returned. For "C:\\Models" the drive "C:\\"
	/// matches first.
	/// </summary>
	public string GetPreviousPathDirectory(string path)
	{	
		try
		{
			ResetLerpPosition();
			
			int indexSlash = path.LastIndexOf("\\");
			
			if (indexSlash > -1)
			{
				do
				{
					if (LogicalDriverExists(path.Substring(0, indexSlash + 1)))
					{
						return "Disks:";
					}
				
					path = path.Substring(0, indexSlash);
											
					if (Directory.Exists(path))
					{
						return path;
					}	
				
					indexSlash = path.LastIndexOf("\\");
				} while (indexSlash > -1);
			}
					
			// Also runs when the backslash loop found no existing parent, using the shortened
			// path. It handles '/'-separated paths the same way.
			indexSlash = path.LastIndexOf("/");
					
			if (indexSlash > -1)
			{
				do
				{
					if (LogicalDriverExists(path.Substring(0, indexSlash + 1)))
					{
						return "Disks:";
					}
				
					path = path.Substring(0, indexSlash);
					
					if (Directory.Exists(path))
					{
						return path;
					}
					
					indexSlash = path.LastIndexOf("/");
					
				} while (indexSlash > -1);
			}
			
			return "Disks:";
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print(exception.ToString());
			return "926 Disks:";		
		}
	}
	
	/// <summary>
	/// Puts the object at the camera, then moves it 15 units along the camera's forward axis.
	/// </summary>
	private void SetPositionGameObject(GameObject go)
	{
		try
		{
			Transform t = go.transform;		
			
			t.position = targetCameraTransform.position;
			
			t.Translate(Vector3.forward * 15, targetCameraTransform);
					
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("942 PanelFileBrowser.cs" + exception.ToString());
		}
			
	}
	
	/// <summary>
	/// Adds a thin 6 x 0.2 x 6 box collider raised 0.12 above the pivot, a Rigidbody and
	/// DisableRigbody.
	/// </summary>
	private void SetPhysics(GameObject go)
	{
		try
		{	
			var boxCollider = go.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(6, 0.2f, 6);
			boxCollider.center = new Vector3(0, 0.12f, 0);
		
			go.AddComponent<Rigidbody>();
			go.AddComponent<DisableRigbody>();
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("956 PanelFileBrowser.cs" + exception.ToString());
		}
		
	}
	
	/// <summary>
	/// Names the object after the file without its extension and configures its FBX component with
	/// the camera, materials, layer and path. The object is returned even if configuring fails.
	/// </summary>
	private GameObject CreateGOFromFBX(string path)
	{
		GameObject go = new GameObject(Path.GetFileNameWithoutExtension(path));

		try
		{	
			FBX fbx = go.AddComponent<FBX>();
			fbx.userMainCamera = targetCameraTransform.camera;
			
			fbx.materialSelected = materialSelected;
			fbx.materialTransparent = materialTransparent;
			
			fbx.userMaterials = new Material[]{viewColorPanel.GetMaterialFromID(0)};
			fbx.layerFbxSubObject = layerFbxSubObject;
			fbx.objPath = path;
						
			// The tag is set on the component's GameObject, which is go. Unity throws if the tag
			// is not defined, and that error is logged here.
			fbx.tag = "rootfbxobject";
		}
		
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("968 PanelFileBrowser.cs " + exception.ToString());
		}			
		
		return go;
	}
	
	private void LoadObjects (string path)
	{	
		
		try
		{
			// ToLower makes the match case-insensitive. Extensions other than .fbx do nothing and
			// leave the panel open.
			string extension = Path.GetExtension(path).ToLower();
		
			switch (extension)
			{
				case ".fbx":	
				
					GameObject gameObjectFBX = CreateGOFromFBX(path);
					
					// Positioning and physics come after creation. The panel is hidden only once
					// the object exists.
					SetPositionGameObject(gameObjectFBX);				
					SetPhysics(gameObjectFBX);
					
					SendSetShowFBXImporterBrowser(false);
				break;				
			}
		}
		catch (System.Exception exception)
		{			
			GUI_DebugConsole.Print("988 PanelFileBrowser.cs " + exception.ToString());
		}
	}
}
