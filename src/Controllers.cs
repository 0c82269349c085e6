/*
 * Relays UI, input and settings events to scene objects and routes touch input to hit-tested
 * screen zones. Awake stores the instance in a static field, and each static method forwards
 * through it to an instance BroadCast_ method. That method calls BroadCastSend to invoke a named
 * message on one inspector-assigned group of objects, so static calls made before Awake reach a
 * null instance. Update polls the screen size and the chosen input mode each frame, rebroadcasts
 * when either changes, then runs that mode's input handling. Touch zones are gathered by
 * reflection into the shared static listTouchZone, ordered highest layer first, and read by
 * GetTopLayer and UpdateSpecialRectangles.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Controllers : MonoBehaviour
{
	
	/// <summary>
	/// Start forces landscape when either screen side is at or below these limits; both sides must
	/// exceed them for the orientation to be left alone.
	/// </summary>
	public int minimalWidth = 960;
	public int minimalHeight = 540;

	private struct BroadCastSendMessageEvent
	{
		public System.Object sender;
		public System.Object args;
	}
	
	/// <summary>
	/// Set to None in Start, so the first Update with any other mode sees a change and runs
	/// UpdateChangeInput.
	/// </summary>
	private ControllersScreenMode lastDetectedControllersScreenMode;
	/// <summary>
	/// Last seen screen size; Update compares it each frame to detect resolution or orientation
	/// changes.
	/// </summary>
	private float _lastWidth;
	private float _lastHeight;
	/// <summary>
	/// Set by both the exit dialog and the bool donate dialog broadcasts; while true, Escape and
	/// right-click do not toggle the main menu.
	/// </summary>
	private bool isExitDialogShowing = false;
	/// <summary>
	/// True after a frame with touches, so UpdateMultiTouch sends the no-touch notice once, on the
	/// frame touches end, rather than on every idle frame.
	/// </summary>
	private bool isSomeTouches = false;
	
	public ControllersScreenMode controllersScreenMode;
	/// <summary>
	/// Read by UpdateMouseCursorAndKeyBoard right after OnGetMainMenu is broadcast, to decide which
	/// way the menu toggles.
	/// </summary>
	public static bool stateMainMenu = false;

	/// <summary>
	/// Each array is a target group for BroadCastSend, and several message kinds share a group;
	/// broadCastChangeSetMainMenu, for example, receives menu, dialog, importer browser and tooltip
	/// messages, and broadCastObjectsChangeInput is also scanned for touch zones.
	/// </summary>
	public GameObject[] broadCastObjectsChangeScreenResolution;
	public GameObject[] broadCastObjectsChangeInput;
	public GameObject[] broadCastChangeDataAssetLanguage;
	public GameObject[] broadCastChangeStateControllers;
	public GameObject[] broadCastChangeSetMainMenu;
	public GameObject[] broadCastMenuAndFPC;
	public GameObject[] broadCastWeather;
		
    /// <summary>
    /// Shared by every caller; rebuilt by FindAndStoreAllToucheZones and kept in descending layer
    /// order for GetTopLayer.
    /// </summary>
    public static List<TouchZone> listTouchZone = new List<TouchZone>();

	private static Controllers controllers;

	private ScreenOrientation screenOrientation;
	
	/// <summary>
	/// Calls methodName on each non-null, active object and all of its children, and receivers
	/// without that method are ignored. A null parametrObject calls the parameterless form. A boxed
	/// false is not null and is sent as an argument.
	/// </summary>
	static public void BroadCastSend(string methodName, GameObject[] objects, System.Object parametrObject)
	{
		if (parametrObject == null) {
			foreach (GameObject gameObject in objects) {
				if (gameObject != null && gameObject.activeSelf) {
					gameObject.BroadcastMessage(methodName, SendMessageOptions.DontRequireReceiver);
				}
			}
		} else {
			foreach (GameObject gameObject in objects) {
				if (gameObject != null && gameObject.activeSelf) {
					gameObject.BroadcastMessage(methodName, parametrObject, SendMessageOptions.DontRequireReceiver);															
				}
			}
		}
	}
	
	/// <summary>
	/// Sent whenever Update sees the screen size change, so receivers can recompute their layout.
	/// </summary>
	public void BroadCast_SetDefaultPosition()
	{
		BroadCastSend("OnSetDefaultPosition", broadCastObjectsChangeScreenResolution, null);
	}
	
	/// <summary>
	/// Called from UpdateChangeInput with the effective mode, which is MultiTouch when Auto is
	/// selected.
	/// </summary>
	public void BroadCast_ChangeInput(ControllersScreenMode controllersMode)
	{
		BroadCastSend("OnChangeInput", broadCastObjectsChangeInput, controllersMode);
	}
	
	public void BroadCast_ChangeDataAssetLanguage(LangugesStrings.ShortData shortData)
	{
		BroadCastSend("OnChangeDataAssetLanguage", broadCastChangeDataAssetLanguage, shortData);
	}
	
	public void BroadCast_ChangeDataAssetLanguageIdNameIcon(LangugesStrings.ShortData shortData)
	{
		BroadCastSend("OnChangeDataAssetLanguageIdNameIcon", broadCastChangeDataAssetLanguage, shortData);
	}
	
	public void BroadCast_ChangeStateControllers(bool state)
	{
		BroadCastSend("OnChangeStateControllers", broadCastChangeStateControllers, state);
	}
	
	public void BroadCast_SetMainMenu(bool state)
	{
		BroadCastSend("OnSetMainMenu", broadCastChangeSetMainMenu, state);
	}
	
	/// <summary>
	/// Sends no argument; the keyboard handler broadcasts this just before it reads stateMainMenu.
	/// </summary>
	public void BroadCast_GetMainMenu()
	{
		BroadCastSend("OnGetMainMenu", broadCastChangeSetMainMenu, null);
	}
	
	public void BroadCast_ShowHideExitDialog(bool state)
	{
		// Recorded before broadcasting so the keyboard handler stops toggling the menu while the
		// dialog is shown.
		isExitDialogShowing = state;
		BroadCastSend("OnShowHideExitDialog", broadCastChangeSetMainMenu, state);
	}
	
	public void BroadCast_ShowHideDonateDialog(bool state)
	{
		// Shares isExitDialogShowing with the exit dialog, so showing either one blocks the Escape
		// menu toggle and hiding either one releases it.
		isExitDialogShowing = state;
		BroadCastSend("OnSetShowHideDonateDialog", broadCastChangeSetMainMenu, state);
	}
		
	public void BroadCast_SetHelpSpheres(bool state)
	{
		BroadCastSend("OnSetHelpSpheres", broadCastChangeDataAssetLanguage, state);
	}
	
	public void BroadCast_SetJamp(bool state)
	{
		BroadCastSend("OnSetJamp", broadCastMenuAndFPC, state);
	}
	
	public void BroadCast_SetMoveSpeed(ArcCharacterMotor.MoveSpeed speedType)
	{
		BroadCastSend("OnSetMoveSpeed", broadCastMenuAndFPC, speedType);
	}	

	public void BroadCast_SetAccelerometer(bool state)
	{
		BroadCastSend("OnSetAccelerometer", broadCastMenuAndFPC, state);
	}
	
	public void BroadCast_SetLockY(bool state)
	{
		BroadCastSend("OnSetLockY", broadCastMenuAndFPC, state);
	}	
	
	public void BroadCast_SetAnimateCamera(bool state)
	{
		BroadCastSend("OnSetAnimateCamera", broadCastMenuAndFPC, state);
	}
	
	public void BroadCast_SetSnow(bool state)
	{
		BroadCastSend("OnSetSnow", broadCastWeather, state);
	}
	
	public void BroadCast_SetRain(bool state)
	{
		BroadCastSend("OnSetRain", broadCastWeather, state);
	}
		
	public void BroadCast_SetJoystickTouched(bool state)
	{
		BroadCastSend("OnSetJoystickTouched", broadCastChangeStateControllers, state);
	}
	
	public void BroadCast_SetCemeraTouched(bool state)
	{
		BroadCastSend("OnSetCemeraTouched", broadCastChangeStateControllers, state);
	}
	
	public void BroadCast_SetShowFBXImporterBrowser(bool state)
	{
		BroadCastSend("OnSetShowFBXImporterBrowser", broadCastChangeSetMainMenu, state);
	}
	
	public void BroadCast_SetShowToolTip(GUI_Tooltip.ToolTipData toolTipData)
	{
		BroadCastSend("OnShowToolTip", broadCastChangeSetMainMenu, toolTipData);
	}

	public void BroadCast_SetLangFloatPanel(bool state)
	{
		BroadCastSend("OnSetLangFloatPanel", broadCastMenuAndFPC, state);
	}
	
	public void BroadCast_SetShowHideMessageDialog(MSGdialog msg)
	{
		// The message sent is OnSetShowHideDeleteDialog, not a name matching this method.
		BroadCastSend("OnSetShowHideDeleteDialog", broadCastMenuAndFPC, msg);
	}

	/// <summary>
	/// Same message name as the bool donate broadcast, but it carries an MSGdialog to a different
	/// group and leaves isExitDialogShowing unchanged.
	/// </summary>
	public void BroadCast_SetShowHideDonateDialog(MSGdialog msg)
	{
		BroadCastSend("OnSetShowHideDonateDialog", broadCastMenuAndFPC, msg);
	}
	
	public void BroadCast_SetUserManipulation3DModel(UserModeInput userModeInput)
	{
		BroadCastSend("OnSetUserManipulation3DModel", broadCastMenuAndFPC, userModeInput);
	}
	
	public void BroadCast_InitHorizontalScroolBar(DynamicHorizontalSlider.HorizontalScroolBarData horizontalScroolBarData)
	{
		BroadCastSend("OnInitHorizontalScroolBar", broadCastMenuAndFPC, horizontalScroolBarData);
	}

	public void BroadCast_SetHorizntalScrollBar(bool state)
	{
		BroadCastSend("OnSetHorizntalScrollBar", broadCastMenuAndFPC, state);
	}
	
	public void BroadCast_SetUndoButtonUser3DModel(bool state)
	{
		BroadCastSend("OnSetUndoButtonUser3DModel", broadCastMenuAndFPC, state);
	}	

	public void BroadCast_SetColorSubObject(DataSetSubObject dataSetSubObject)
	{
		BroadCastSend("OnSetColorSubObject", broadCastMenuAndFPC, dataSetSubObject);
	}

	public void BroadCast_SetTextureSubObject(DataSetSubObject dataSetSubObject)
	{
		BroadCastSend("OnSetTextureSubObject", broadCastMenuAndFPC, dataSetSubObject);
	}
	
	
	public void BroadCast_StartPosition(Transform startPointTransform)
	{
		BroadCastSend("OnStartPosition", broadCastMenuAndFPC, startPointTransform);
	}
	
    /// <summary>
    /// This and the static entry points below dereference the instance stored in Awake.
    /// </summary>
    static public void SetLanguage(LangugesStrings.ShortData shortData) 
    { 
    	controllers.BroadCast_ChangeDataAssetLanguage(shortData);
    }

    static public void SetLanguageIdNameIcon(LangugesStrings.ShortData shortData) 
    { 
    	controllers.BroadCast_ChangeDataAssetLanguageIdNameIcon(shortData);
    }
    
    static public void SetMainMenu(bool state) 
    { 
    	controllers.BroadCast_SetMainMenu(state);
    }
    
    static public void GetMainMenu() 
    { 
    	controllers.BroadCast_GetMainMenu();
    }


    /// <summary>
    /// Locks the cursor when controllers run and frees it when they stop, then notifies the
    /// controllers group with the same state.
    /// </summary>
    static public void SetStateControllers(bool state) 
    { 
    	Screen.lockCursor = state;
		
    	controllers.BroadCast_ChangeStateControllers(state);
    }

    static public void RunControllers() 
    { 
    	SetStateControllers(true);
    }

    static public void StopControllers() 
    { 
    	SetStateControllers(false);
    }

    static public void SetJamp(bool state) 
    { 
    	controllers.BroadCast_SetJamp(state);
    }
    
    static public void SetMoveSpeed(ArcCharacterMotor.MoveSpeed speedType) 
    { 
    	controllers.BroadCast_SetMoveSpeed(speedType);
    }
    
    static public void SetAccelerometer(bool state) 
    { 
    	controllers.BroadCast_SetAccelerometer(state);
    }

    static public void SetLockY(bool state) 
    { 
    	controllers.BroadCast_SetLockY(state);
    }

    static public void ShowHideExitDialog(bool state) 
    { 
    	controllers.BroadCast_ShowHideExitDialog(state);
    }

    static public void SetShowHideDonateDialog(bool state) 
    { 
    	controllers.BroadCast_ShowHideDonateDialog(state);
    }
    
    static public void SetAnimateCamera(bool state) 
    { 
    	controllers.BroadCast_SetAnimateCamera(state);
    }

    static public void SetHelpSpheres(bool state) 
    { 
    	controllers.BroadCast_SetHelpSpheres(state);
    }
    
    static public void SetSnow(bool state) 
    { 
    	controllers.BroadCast_SetSnow(state);
    }
    
    static public void SetRain(bool state) 
    { 
    	controllers.BroadCast_SetRain(state);
    }
    
    static public void SetJoystickTouched(bool state) 
    { 
    	controllers.BroadCast_SetJoystickTouched(state);
    }
    static public void SetCemeraTouched(bool state) 
    { 
    	controllers.BroadCast_SetCemeraTouched(state);
    }
    
    static public void SetShowFBXImporterBrowser(bool state) 
    { 
    	controllers.BroadCast_SetShowFBXImporterBrowser(state);
    }
    
    static public void SetShowToolTip(GUI_Tooltip.ToolTipData toolTipData) 
    { 
    	controllers.BroadCast_SetShowToolTip(toolTipData);
    }
    
    static public void SetLangFloatPanel(bool state) 
    { 
    	controllers.BroadCast_SetLangFloatPanel(state);
    }

    static public void SetShowHideMessageDialog(MSGdialog msg) 
    { 
    	controllers.BroadCast_SetShowHideMessageDialog(msg);
    }

    static public void SetShowHideDonateDialog(MSGdialog msg) 
    { 
    	controllers.BroadCast_SetShowHideDonateDialog(msg);
    }
    
    static public void SetUserManipulation3DModel(UserModeInput userModeInput) 
    { 
    	controllers.BroadCast_SetUserManipulation3DModel(userModeInput);
    }

    static public void InitHorizontalScroolBar(DynamicHorizontalSlider.HorizontalScroolBarData horizontalScroolBarData) 
    {
    	controllers.BroadCast_InitHorizontalScroolBar(horizontalScroolBarData);
    }
    
    static public void SetHorizntalScrollBar(bool state) 
    { 
    	controllers.BroadCast_SetHorizntalScrollBar(state);
    }
    
    static public void SetUndoButtonUser3DModel(bool state) 
    { 
    	controllers.BroadCast_SetUndoButtonUser3DModel(state);
    }	

    static public void SetColorSubObject(DataSetSubObject dataSetSubObject) 
    { 
    	controllers.BroadCast_SetColorSubObject(dataSetSubObject);
    }
    static public void SetTextureSubObject(DataSetSubObject dataSetSubObject) 
    { 
    	controllers.BroadCast_SetTextureSubObject(dataSetSubObject);
    }
    
    static public void StartPosition(Transform startPointTransform) 
    { 
    	controllers.BroadCast_StartPosition(startPointTransform);
    }
	
   /// <summary>
   /// Unlike its neighbours, it sends through BroadCastSend directly with the instance's weather
   /// group, without an instance wrapper method.
   /// </summary>
   static public void IsWinter(bool state) 
    { 
    	BroadCastSend("OnIsWinter", controllers.broadCastWeather, state);
    }  
    

    /// <summary>
    /// Stores the singleton early, so later Start methods and static calls can reach it; if several
    /// instances exist, the last one to wake is kept.
    /// </summary>
    void Awake()
    {
		controllers = this;
    }

	// Use this for initialization
	void Start ()
	{
		// Example: at 1024x540 the height is 540, which is at or below the limit, so landscape is
		// forced; at 1280x800 both sides exceed the limits and nothing changes.
		if (Screen.width <= minimalWidth || Screen.height <= minimalHeight)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
        _lastWidth = Screen.width;
        _lastHeight = Screen.height;
		lastDetectedControllersScreenMode = ControllersScreenMode.None;
		
		// Logs platform, screen and device details to the on-screen console, which drops them if
		// it has not woken yet or logging is off.
		GUI_DebugConsole.Print("UnityVersion " + Application.unityVersion);
		GUI_DebugConsole.Print("TemporaryCachePath " + Application.temporaryCachePath);
		GUI_DebugConsole.Print("SystemLanguage " + Application.systemLanguage.ToString());
		GUI_DebugConsole.Print("StreamingAssetsPath " + Application.streamingAssetsPath);
		GUI_DebugConsole.Print("RunInBackground " + Application.runInBackground.ToString());
		GUI_DebugConsole.Print("Platform " + Application.platform.ToString());
		GUI_DebugConsole.Print("PersistentDataPath " + Application.persistentDataPath);
		GUI_DebugConsole.Print("LevelCount = " + Application.levelCount);
		GUI_DebugConsole.Print("Current dataPath " + Application.dataPath);

		GUI_DebugConsole.Print("Orientation " + Screen.orientation.ToString());
		GUI_DebugConsole.Print("dpi " + Screen.dpi.ToString());
		GUI_DebugConsole.Print("Time sleep " + Screen.sleepTimeout.ToString());
		GUI_DebugConsole.Print("Current resolution: " + Screen.currentResolution.width.ToString()+ "x" + Screen.currentResolution.height.ToString());
		
		GUI_DebugConsole.Print("Operating System: " + SystemInfo.operatingSystem);
		GUI_DebugConsole.Print("Processor Type: " + SystemInfo.processorType);
		GUI_DebugConsole.Print("Processor Count " + SystemInfo.processorCount);
		GUI_DebugConsole.Print("SystemMemory Size " + SystemInfo.systemMemorySize);
		
		GUI_DebugConsole.Print("Graphics Memory Size " + SystemInfo.graphicsMemorySize);
		GUI_DebugConsole.Print("Graphics Device Name " + SystemInfo.graphicsDeviceName);
		GUI_DebugConsole.Print("Graphics Device Vendor " + SystemInfo.graphicsDeviceVendor);
		GUI_DebugConsole.Print("Graphics Device ID " + SystemInfo.graphicsDeviceID);
		GUI_DebugConsole.Print("Graphics Device Vendor ID " + SystemInfo.graphicsDeviceVendorID);
		
		GUI_DebugConsole.Print("Graphics Device Version : " + SystemInfo.graphicsDeviceVersion);
		GUI_DebugConsole.Print("Graphics Shader Level : " + SystemInfo.graphicsShaderLevel);
		GUI_DebugConsole.Print("Graphics Pixel Fillrate : " + SystemInfo.graphicsPixelFillrate);
		
		GUI_DebugConsole.Print("Supports Shadows : " + SystemInfo.supportsShadows);
		GUI_DebugConsole.Print("Supports Render Textures : " + SystemInfo.supportsRenderTextures);
		GUI_DebugConsole.Print("Supports Image Effects : " + SystemInfo.supportsImageEffects);
		GUI_DebugConsole.Print("Supported Render Target Count : " + SystemInfo.supportedRenderTargetCount);
		
		GUI_DebugConsole.Print("Device Unique Identifier : " + SystemInfo.deviceUniqueIdentifier);
		GUI_DebugConsole.Print("Device Name : " + SystemInfo.deviceName);
		GUI_DebugConsole.Print("Device Model : " + SystemInfo.deviceModel);
		
		GUI_DebugConsole.Print("Supports Accelerometer : " + SystemInfo.supportsAccelerometer);
		GUI_DebugConsole.Print("Supports Gyroscope : " + SystemInfo.supportsGyroscope);
		GUI_DebugConsole.Print("Supports LocationService : " + SystemInfo.supportsLocationService);
		GUI_DebugConsole.Print("Supports Vibration : " + SystemInfo.supportsVibration);
		
		GUI_DebugConsole.Print("Device Type : " + SystemInfo.deviceType);
	}
	
	/// <summary>
	/// Applies a newly chosen input mode, and every handled mode unlocks the cursor. Auto is
	/// handled as MultiTouch: it rescans touch zones and broadcasts MultiTouch, not Auto. None and
	/// any unhandled value do nothing.
	/// </summary>
	void UpdateChangeInput()
	{
		switch(controllersScreenMode)
		{
		case ControllersScreenMode.Auto:
        	Screen.lockCursor = false;
        	
			FindAndStoreAllToucheZones();
			
			BroadCast_ChangeInput(ControllersScreenMode.MultiTouch);
			break;

		case ControllersScreenMode.MouseCursorAndKeyBoard:
        	Screen.lockCursor = false;
			
			BroadCast_ChangeInput(ControllersScreenMode.MouseCursorAndKeyBoard);
			// Invoke finds CallWithDelay by name, so renaming that method silently drops the
			// delayed menu, which opens half a second after receivers have been told about the
			// switch.
			Invoke("CallWithDelay",0.5f);
			break;

		case ControllersScreenMode.OneTouch:
        	Screen.lockCursor = false;
			
			BroadCast_ChangeInput(ControllersScreenMode.OneTouch);
			break;
		
		case ControllersScreenMode.MultiTouch:
        	Screen.lockCursor = false;
        	
			FindAndStoreAllToucheZones();
			
			BroadCast_ChangeInput(ControllersScreenMode.MultiTouch);
			break;

		default:
			break;
		}
	}
	
	void CallWithDelay()
	{
		BroadCast_SetMainMenu(true);		
	}

	// Update is called once per frame
	void Update ()
	{
       // A change in either dimension, such as a device rotation, refreshes the stored size and
       // asks layout receivers to reposition.
       if ((_lastWidth != Screen.width)||(_lastHeight != Screen.height))
       {
       		_lastWidth = Screen.width;
       		_lastHeight = Screen.height;
       		BroadCast_SetDefaultPosition();
       }

		// Mode changes made in the inspector or by other code are picked up here, once per change,
		// before that frame's input handling.
		if (lastDetectedControllersScreenMode != controllersScreenMode)
		{
			lastDetectedControllersScreenMode = controllersScreenMode;

			UpdateChangeInput();
		}
		
		// Per-frame handling for the active mode; Auto shares the multi-touch path.
		switch(controllersScreenMode)
		{
		case ControllersScreenMode.Auto:
		
			UpdateMultiTouch();
		
			break;
		case ControllersScreenMode.MultiTouch:

			UpdateMultiTouch();
		
			break;

		case ControllersScreenMode.MouseCursorAndKeyBoard:
			UpdateMouseCursorAndKeyBoard();
			break;

		case ControllersScreenMode.OneTouch:
			UpdateOneTouch();
			break;

		default:
			break;
		}
	}
	
	void UpdateOneTouch()
    {
	}
	
	void UpdateMouseCursorAndKeyBoard()
	{
	  	if (!isExitDialogShowing)
	  	{
	  		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonUp(1))
		    {
	  			BroadCast_GetMainMenu();
				
				// BroadcastMessage runs receivers immediately, so stateMainMenu here already
				// reflects any update made by OnGetMainMenu handlers. When it is true, controllers
				// start and the cursor locks while the menu is told to hide; when it is false, the
				// reverse happens.
				SetStateControllers(stateMainMenu);
	  			BroadCast_SetMainMenu(!stateMainMenu);
		    }
	  	}
	  	
	  	// ToggleHelp must be defined as a button in the input settings; the help spheres flip
	  	// relative to HelpScreen.isCurrentActive.
	  	if (Input.GetButtonDown("ToggleHelp"))
        {
	  		SetHelpSpheres(!HelpScreen.isCurrentActive);
        }
    }
	
	/// <summary>
	/// Feeds this frame's touches to every stored zone, together with the topmost zone that
	/// GetTopLayer finds under each touch.
	/// </summary>
	void UpdateMultiTouch()
	{
		// не было и нет сейчас тачей
		if (Input.touchCount <= 0)
		{
			// шлём всем, что тачи больше не активны
			if (isSomeTouches)
			{
				isSomeTouches = false;
				
				// Each zone is told that touches have ended.
				foreach (TouchZone touchZone in listTouchZone)
					touchZone.SendFilterNoTouches();
			}
		}
		
		else
		// есть какое-то число тачей
		{
			Touch[] touches = Input.touches;
			
			// Only the first two touches are hit-tested, so three touches are handled as a pair; a
			// zone gets nothing unless both touches land on active zones.
			if (touches.Length >= 2) // пара тачей
			{
				foreach (TouchZone touchZone in listTouchZone)
				{
					var topTouchZone1 = Controllers.GetTopLayer(touches[0].position);
					var topTouchZone2 = Controllers.GetTopLayer(touches[1].position);
					
					if (topTouchZone1 != null && topTouchZone2 != null)
						touchZone.SendFilterTouch(touches, topTouchZone1, topTouchZone2);
				}
			}
			else // только один тач
			{
				foreach (TouchZone touchZone in listTouchZone)
				{
					var topTouchZone = Controllers.GetTopLayer(touches[0].position); // Найди топовый тач-слой в этих координатах
					// A single touch outside every active zone logs its position and leaves the
					// method at once, so later zones get nothing this frame and isSomeTouches
					// keeps its previous value.
					if (topTouchZone == null)
					{
						GUI_DebugConsole.Print("No any topTouchZone ");
						GUI_DebugConsole.Print("pos = " +  touches[0].position.ToString());
						return;	
					}
					
					touchZone.SendFilterTouch(touches, topTouchZone, null);
				}
			}
			
			isSomeTouches = true;
		}
		
	}
	
    /// <summary>
    /// Rebuilds listTouchZone from every component under the broadCastObjectsChangeInput objects
    /// that has a public field named touchLayer. Such a component must also expose a public Rect
    /// field named touchRect, and touchLayer must be an int, or the lookup and casts throw.
    /// Children on inactive objects are not found by GetComponentsInChildren without arguments.
    /// </summary>
    void FindAndStoreAllToucheZones()
    {
    	// Clearing first keeps zones from earlier switches to Auto or MultiTouch from piling up.
    	Controllers.listTouchZone.Clear();

    	foreach (GameObject gameObject in broadCastObjectsChangeInput)
    	{
    		var componentsAll = gameObject.GetComponentsInChildren<Component>();

	    	foreach (Component component in componentsAll)
			{
				Type type = component.GetType();

				var touchLayerField = type.GetField("touchLayer");
				
				if (touchLayerField != null)
				{
					TouchZone touchZone = new TouchZone();
					
					// The field values are copied at scan time, so later changes reach the zone
					// only through UpdateSpecialRectangles.
					touchZone.layer = (int) touchLayerField.GetValue(component);
					touchZone.rect = (Rect) type.GetField("touchRect").GetValue(component);
					
					touchZone.objInstance = component;
					touchZone.typeInstance = type;
					Controllers.listTouchZone.Add(touchZone);
				}
			}
		}
		
    	// Logs the zones before and after sorting, by layer and type name.
    	GUI_DebugConsole.Print("Finding touch zones...");
    	
		foreach(TouchZone touchZone in listTouchZone)
			GUI_DebugConsole.Print("L = " + touchZone.layer + " Name =" + touchZone.typeInstance.ToString());

    	GUI_DebugConsole.Print("After sort:");
		
		int count = Controllers.listTouchZone.Count;
		
		// Sort
		for (int i = 0; i < count - 1; i++)
		{
			for (int j = i + 1; j < count; j++)
			{
				if (Controllers.listTouchZone[i].layer > Controllers.listTouchZone[j].layer)
				{
					int tmpLayer = Controllers.listTouchZone[i].layer;
					UnityEngine.Object tmpObj = Controllers.listTouchZone[i].objInstance;
					Rect tmpRect = new Rect(Controllers.listTouchZone[i].rect);
					
					Type tmpType = Controllers.listTouchZone[i].typeInstance;
					
					Controllers.listTouchZone[i].layer = Controllers.listTouchZone[j].layer;
					Controllers.listTouchZone[i].objInstance = Controllers.listTouchZone[j].objInstance;
					Controllers.listTouchZone[i].rect = new Rect(Controllers.listTouchZone[j].rect);
					Controllers.listTouchZone[i].typeInstance = Controllers.listTouchZone[j].typeInstance;
					
					Controllers.listTouchZone[j].layer = tmpLayer;
					Controllers.listTouchZone[j].objInstance = tmpObj;
					Controllers.listTouchZone[j].rect = new Rect(tmpRect);
					Controllers.listTouchZone[j].typeInstance = tmpType;
				}
			}
		}
		
		Controllers.listTouchZone.Reverse();

    	foreach(TouchZone touchZone in listTouchZone)
			GUI_DebugConsole.Print("L = " + touchZone.layer + " Name =" + touchZone.typeInstance.ToString());

		GUI_DebugConsole.Print("End Finding touch zones...");
    }
    
    // возвращает топовый тач-слой в указанных координатах
    public static TouchZone GetTopLayer(Vector2 point)
    {
		// Touch positions count y up from the bottom while GUI rects count down from the top, so y
		// is flipped first; on a screen 1080 pixels high, a touch at y 100 is tested at y 980.
		point.y = Screen.height - point.y;
		
		// Because the list is in descending layer order, the first active zone containing the
		// point is the highest layer there; null is returned when none contains it.
		for (int i = 0, i_max = Controllers.listTouchZone.Count; i < i_max; i++) // перебираем все слои 
    	{
    		if (Controllers.listTouchZone[i].isActive && Controllers.listTouchZone[i].rect.Contains(point)) // если координаты попали внутрь слое
    		{
    			return Controllers.listTouchZone[i]; // то возвращаем его
    		}
    	}

		return null;
    }
    
	/// <summary>
	/// Lets a component push its current rect and visibility into every stored zone with that
	/// layer, as the debug console does on layout and toggle; nothing changes when no zone matches.
	/// </summary>
	public static void UpdateSpecialRectangles(int layer, bool isActive, Rect rect)
	{
		foreach (TouchZone touchZone in listTouchZone)
			if (touchZone.layer == layer)
			{
				touchZone.isActive = isActive;
				touchZone.rect = rect;
			}
	}
	
	/// <summary>
	/// Like the overload above, but a zone must also match the component's full type name, so zones
	/// that share a layer can be told apart.
	/// </summary>
	public static void UpdateSpecialRectangles(int layer, bool isActive, Rect rect, string nameTouchZone)
	{
		foreach (TouchZone touchZone in listTouchZone)
			if (touchZone.layer == layer && touchZone.typeInstance.ToString() == nameTouchZone)
			{
				touchZone.isActive = isActive;
				touchZone.rect = rect;
			}
	}
}
