/*
 * Draws a bottom-of-screen menu bar with Unity's immediate-mode GUI and routes its mouse and touch
 * input. The bar has a left toggle button, jump, speed, lock and accelerometer buttons, a right
 * exit/back button, and a center area whose content is a stack of panel-drawing delegates.
 * OnSetDefaultPosition computes the layout from textures picked for the current screen width, and
 * FixedUpdate slides it in or out. Buttons mostly forward requests to Controllers, and the public
 * On... methods feed confirmed state back into icons and layout. Pushing a delegate opens a
 * sub-panel, the right button pops it, and the weather methods change lights, skybox, fog and
 * weather modes directly.
 */
using UnityEngine;
using System;

public class GUI_MainMenu1 : MonoBehaviour
{
	/// <summary>
	/// One set of menu textures for a screen-width band. SetCurrentIcons copies each entry into the
	/// private field of the same name, so a texture added here also needs a field and a copy line
	/// there.
	/// </summary>
	[Serializable]
	public class Icons
	{
		public Texture2D imagePanel;
		public Texture2D icoLeftButton;
		public Texture2D icoSeparator;
		public Texture2D icoBtnBrowserON;
		public Texture2D icoBtnBrowserOFF;
		public Texture2D icoAccelerometerON;
		public Texture2D icoAccelerometerOFF;
		public Texture2D icoJump;
		public Texture2D icoJumpSelection;
		public Texture2D icoMouseLock;
		public Texture2D icoMouseUnlock;
		public Texture2D icoCrouch;
		public Texture2D icoWalk;
		public Texture2D icoRun;
		public Texture2D icoFastRun;
		public Texture2D icoSettings;
		public Texture2D icoLanguages;
		public Texture2D icoTextureOn;
		public Texture2D icoTextureoOff;
		public Texture2D icoView;
		public Texture2D icoSeasons;
		public Texture2D icoTimeOfDay;
		public Texture2D icoCloudy;
		public Texture2D icoRain;
		public Texture2D icoSnow;
		public Texture2D icoSunny;
		public Texture2D iconSummer;
		public Texture2D iconWinter;
		public Texture2D icoCloudySelected;
		public Texture2D icoRainSelected;
		public Texture2D icoSnowSelected;
		public Texture2D icoSunnySelected;
		public Texture2D icoViewLeft;
		public Texture2D icoViewRight;
		public Texture2D icoTimeOfDayLeft;
		public Texture2D icoTimeOfDayRight;
		public Texture2D leftPieceOfTexture;
		public Texture2D centerPieceOfTexture;
		public Texture2D rightPieceOfTexture;
		public Texture2D icoRigthButtonBackSpace;
		public Texture2D icoRigthButtonExit;
		public Texture2D imageBacklight;
		public Texture2D imgShadowLangLeft;
		public Texture2D imgShadowLangRight;
		public Texture2D icoBallActive;
		public Texture2D icoBall;
		public Texture2D icoBtnSelectSubObjects;
		public Texture2D icoBtnDeleteSelectedObjects;
		public Texture2D icoBtnMoveOn;
		public Texture2D icoBtnMoveOFF;
		public Texture2D icoBtnRotateOn;
		public Texture2D icoBtnRotateOFF;
		public Texture2D icoTextures;
		public Texture2D icoColor;
		public Texture2D icoCollisionOn;
		public Texture2D icoCollisionOFF;
		public Texture2D icoInvisibleOn;
		public Texture2D icoInvisibleOFF;
		public Texture2D icoUndoOn;
		public Texture2D icoUndoOFF;
		
	}
	
	/// <summary>
	/// A screen-width band, inclusive at both ends, with its texture set and slider thumb indents.
	/// SetCurrentIcons uses the first array entry whose band contains Screen.width, so overlapping
	/// bands resolve in array order.
	/// </summary>
	[Serializable()]
	public class MainMenuResolution
	{
		public string comment = "__x__";
		public float minHorizontalLenght;
		public float maxHorizontalLenght;
		public float leftThumbHorizantalIndent;
		public float rightThumbHorizantalIndent;
		public Icons icons;
	}	
	
	public GUI_User3DModelControl _GUI_User3DModelControl;
	public ViewColorPanel viewColorPanel;
	public ViewTexturesPanel viewTexturesPanel;
	/// <summary>
	/// Version is read only when a season button is pressed: menu2 just marks the season as
	/// selected, menuBeta also applies that season's sunny weather at once, and menu1 does neither.
	/// </summary>
	public enum EnumMainMenu {menu1, menu2, menuBeta};
	public EnumMainMenu Version;
	/// <summary>
	/// Start passes this name to GameObject.Find and takes the Sun component from the result; if no
	/// object has this name, that lookup throws a NullReferenceException during Start.
	/// </summary>
	public string	sunnyName = "Directional light main";
	/// <summary>
	/// Hours added or removed per press of a time-of-day arrow. SetHorizontalRectangle overwrites
	/// it with 12 / pieces / 2, so a slider 10 center pieces long gives 0.6 hours per press.
	/// </summary>
	private float	scaleTimeOfDay = 0.2f;
	public bool		stateBtnBrowser;
	public GameObject FPC_Camera;
	/// <summary>
	/// Seconds per pixel of slide: FixedUpdate moves the bar by Time.deltaTime /
	/// speedAnimationMenu, so a 0.02 s step with 0.003 moves it about 6.7 pixels.
	/// </summary>
	public float	speedAnimationMenu = 0.003f;
	public Material	sunnySkyBox;
	public Material cloudySkyBox;
	public Flare	sunnyFlare;
	/// <summary>
	/// Sun intensities applied by the weather methods: the sunny value for sunny summer and winter,
	/// the cloudy value for every cloudy, rain and snow variant.
	/// </summary>
	public 	float	sunnyIntensity = 0.5f;
	public	float	cloudyIntensity = 0.3f;
	/// <summary>
	/// Intensities applied to every light on objects tagged "BackSunny" by SetBackIntensity, chosen
	/// the same way as the sun intensities.
	/// </summary>
	public	float 	sunnyBackIntensity = 0.05f;
	public	float	cloudyBackIntensity = 0;
	/// <summary>
	/// Rain and snow use this density as is. Plain cloudy weather divides it by 1.1, so 0.06
	/// becomes about 0.0545.
	/// </summary>
	public 	float	cloudyFogDensity = 0.06f;
		
	public GUISkin	guiSkin;
	public GUIStyle styleSeparator;
	
	/// <summary>
	/// Overwritten by SetCurrentIcons with the values of the matching width band, so the inspector
	/// values here only last until the first match.
	/// </summary>
	public float leftThumbHorizantalIndent = 270;
	public float rightThumbHorizantalIndent = 267;
	
	public MainMenuResolution[] mainMenuResolution;
	
	/// <summary>
	/// Multipliers for language-strip inertia. The first turns a drag delta into a target offset
	/// (delta * 10 / 4). The second sets the Lerp rate (|-10 * delta| / 6 per second).
	/// </summary>
	private float hScrollbarValue1 = 10f;
	private float hScrollbarValue2 = -10f;
	
	public float langPanelDelayPause = 0;
	/// <summary>
	/// Seconds a finger must rest on the scrolling language strip before the pressed-button
	/// highlight returns. _timeLangMoved is the running countdown, which FixedUpdate decreases
	/// while isDelayTimeLangSelect is set.
	/// </summary>
	private float timeLangMoved = 0.4f;
	private float _timeLangMoved = 0;
	private bool isDelayTimeLangSelect = false;
	
	/// <summary>
	/// True while the language strip is the open center panel. Update refreshes the flag textures
	/// and FixedUpdate routes center touches to the strip only while it is set.
	/// </summary>
	private bool isLanguagePanelShow = false;
	private bool isTouchLangBegin = false;
	
	private bool isFingerMoved = false;
	private Texture2D tempActive;
	private float startLangTouch;
	/// <summary>
	/// Inertia state for the language strip: whether gliding is active, the last horizontal drag
	/// delta that drives its speed, and the x position it glides toward.
	/// </summary>
	private bool isInercionalPanelLanguageStart = false;
	private float inercionalPanelLanguageStart;
	private float endInercialLangPosition;
	
	//Icons
	private Texture2D imagePanel;
	private Texture2D icoLeftButton;
	private Texture2D icoSeparator;
	private Texture2D icoBtnBrowserON;
	private Texture2D icoBtnBrowserOFF;
	private Texture2D icoAccelerometerON;
	private Texture2D icoAccelerometerOFF;
	private Texture2D icoJump;
	private Texture2D icoJumpSelection;
	private Texture2D icoMouseLock;
	private Texture2D icoMouseUnlock;
	private Texture2D icoCrouch;
	private Texture2D icoWalk;
	private Texture2D icoRun;
	private Texture2D icoFastRun;
	private Texture2D icoSettings;
	private Texture2D icoLanguages;
	private Texture2D icoTextureOn;
	private Texture2D icoTextureoOff;
	private Texture2D icoView;
	private Texture2D icoSeasons;
	private Texture2D icoTimeOfDay;
	private Texture2D icoCloudy;
	private Texture2D icoRain;
	private Texture2D icoSnow;
	private Texture2D icoSunny;
	private Texture2D iconSummer;
	private Texture2D iconWinter;
	private Texture2D icoCloudySelected;
	private Texture2D icoRainSelected;
	private Texture2D icoSnowSelected;
	private Texture2D icoSunnySelected;
	private Texture2D icoViewLeft;
	private Texture2D icoViewRight;
	private Texture2D icoTimeOfDayLeft;
	private Texture2D icoTimeOfDayRight;
	private Texture2D leftPieceOfTexture;
	private Texture2D centerPieceOfTexture;
	private Texture2D rightPieceOfTexture;
	private Texture2D icoRigthButtonBackSpace;
	private Texture2D icoRigthButtonExit;
	private Texture2D icoBtnSelectSubObjects;
	private Texture2D icoBtnDeleteSelectedObjects;
	/// <summary>
	/// Displayed variant of the move button, set to icoBtnMoveOn or icoBtnMoveOFF by the current 3D
	/// editing mode. icoBtnRotate, icoCollision, icoInvisible and icoUndo follow the same pattern.
	/// </summary>
	private Texture2D icoBtnMove;
	private Texture2D icoBtnMoveOn;
	private Texture2D icoBtnMoveOFF;
	private Texture2D icoBtnRotate;
	private Texture2D icoBtnRotateOn;
	private Texture2D icoBtnRotateOFF;
	private Texture2D icoTextures;
	private Texture2D icoColor;
	private Texture2D icoCollision;
	private Texture2D icoCollisionOn;
	private Texture2D icoCollisionOFF;
	private Texture2D icoInvisible;
	private Texture2D icoInvisibleOn;
	private Texture2D	icoInvisibleOFF;
	/// <summary>
	/// Besides being drawn, icoUndo acts as a flag: every undo button calls ActionUndo only when
	/// this holds the icoUndoOn texture.
	/// </summary>
	private Texture2D icoUndo;
	private Texture2D icoUndoOn;
	private Texture2D icoUndoOFF;
	
	/// <summary>
	/// When set, OnGUI draws imageBacklight over _rectBacklight. Backlight sets both fields while a
	/// touch holds a button, and OnNoTouches clears the flag.
	/// </summary>
	private bool isBacklight;
	private Rect _rectBacklight;
	[HideInInspector]
	public Texture2D imageBacklight;
	
	/// <summary>
	/// Also acts as the right button's mode. Input_RightBtnRect compares it by reference with the
	/// back and exit textures to choose between popping a panel and asking for the exit dialog.
	/// </summary>
	private Texture2D _rigthButtonTexture;

	/// <summary>
	/// Icons chosen from paired textures by the current state of each toggle; they are refreshed
	/// both by the On... callbacks and by OnSetDefaultPosition.
	/// </summary>
	private Texture2D _icoBtnBrowser;
	private Texture2D _icoJump;
	private Texture2D _icoMouseLock;
	private Texture2D _speedIcon;
	private Texture2D _iconAccelerometer;	
	
	/// <summary>
	/// Together these give the menu level. With singleLeftButton true only the left button is shown
	/// and the rest of the bar sits below the screen. With centerPanel_MainPanelShow true the
	/// center shows browser, settings and languages; otherwise it draws the top delegate of
	/// bindDelegateCenterPanel.
	/// </summary>
	private bool	centerPanel_MainPanelShow = true;
	private bool 	singleLeftButton = true;
	[HideInInspector]
	public Rect _mainPanelRect;
	[HideInInspector]
	public Rect _centerMenuRectangle;
	[HideInInspector]
	public Rect _rectSingleLeftButton;
	[HideInInspector]
	public Rect _rectRightButton;
	
	[HideInInspector]
	public Rect rectBtnLock;
	[HideInInspector]
	public Rect rectBtnSpeed;
	[HideInInspector]
	public Rect rectJump;
	[HideInInspector]
	public Rect rectAccelerometer;
	[HideInInspector]
	public Rect rectAnimateCameraAnimation;
	/// <summary>
	/// Area where OnGUI lays out the slider background pieces, sized by SetHorizontalRectangle to
	/// fit a whole number of center pieces.
	/// </summary>
	[HideInInspector]
	public Rect rectHorSlider;
	
	/// <summary>
	/// Separator rectangles. rsep1 and rsep6 also bound the widened center area used in 3D editing
	/// mode.
	/// </summary>
	[HideInInspector]
	public Rect rsep1;
	[HideInInspector]
	public Rect rsep2;
	[HideInInspector]
	public Rect rsep3;
	[HideInInspector]
	public Rect rsep4;
	[HideInInspector]
	public Rect rsep5;
	[HideInInspector]
	public Rect rsep6;
	
	/// <summary>
	/// Set each frame by ShowPersonizeAndLanguagesPanel: true means the strip already shows that
	/// end, so no edge shadow is drawn there.
	/// </summary>
	private bool hideLeft;
	private bool hideRight;
	/// <summary>
	/// Inverted flags: true means not selected, and the one selected language is false. Update
	/// reads exactly seven entries when it refreshes the flag textures.
	/// </summary>
	private bool[] languageSelection = new bool[7];
	private Rect langButtonsPosition;
	private int countRotate = 0;
	private int countPlaceOfTexture = 0;
	/// <summary>
	/// Same inverted convention as languageSelection, for twenty entries.
	/// </summary>
	private bool[] personSelection = new bool[20];
	
	/// <summary>
	/// Slide-in and slide-out flags, run by FixedUpdate and cleared when the bar reaches its
	/// target. StartAnimation ignores new requests while either is set.
	/// </summary>
	private bool _showAnimation = false;
	private bool _hideAnimation = false;
	/// <summary>
	/// Gates both the drawing of the slider background in OnGUI and any change made by
	/// SetHorizontalRectangle.
	/// </summary>
	private bool isDrawBackGroundHorizSlider;
	
	private bool jampStart = false;
	/// <summary>
	/// Set when a mouse press starts a jump inside rectJump, so that the next mouse release
	/// anywhere ends it.
	/// </summary>
	private bool extraJamp = false;	
	/// <summary>
	/// Cached sizes read from the current textures in Start and OnSetDefaultPosition. _widthCenter
	/// is the width of the center area and is the input to every equal-width button split.
	/// </summary>
	private float _widthSeparator;
	private float _heigthSeparator;
	private float buttom;
	private float widthLeftAndRightButtons;
	private float heigthLeftAndRightButtons;
	private float _widthCenter;
	
	private Vector2 _scrollPosition = new  Vector2();
	private Vector2 _scrollPosition2 = new  Vector2();
	
	private bool stateAccelerometer = false;
	private bool stateMouseLock = false;
	private bool toolTipExitBox;
	private bool toolTipBlockY;
	private bool toolTipSpeed;
	private bool toolTipAnimateCamera;
	private bool toolTipBtnSettings;
	private bool toolTipInfo;
	private bool toolTipLanguages;
	
	
	/// <summary>
	/// Center button rectangles for the active tooltip layer. UpdateCenterZones computes them and
	/// ShowToolTipsFromInvertPosition hit-tests them; drawing uses GUILayout with matching widths.
	/// </summary>
	private Rect rectBtnAnimateCamera;
	private Rect rectBtnSettings;
	private Rect rectBtnLunguages;
	private Rect rectBtnView;
	private Rect rectBtnSeasons;
	private Rect rectBtnTimeOfDay;
	private Rect rectBtnTexture;
	private Rect rectBtnViewLeft;
	private Rect rectBtnViewRight;
	private Rect rectBtnTimeOfDayLeft;
	private Rect rectBtnTimeOfDayRight;
	private Rect rectBtnSummer;
	private Rect rectBtnWinter;
	private Rect rectBtnSunny;
	private Rect rectBtnCloudy;
	private Rect rectBtnRain;
	private Rect rectBtnSnow;
		
	/// <summary>
	/// Chooses the input path. Mouse clicks are read in Update and OnGUI, MultiTouch is read in
	/// FixedUpdate, and touch presses of jump and speed arrive through OnTouchElement.
	/// </summary>
	private ControllersScreenMode controllersMode;
	/// <summary>
	/// Whether the alternate material is applied. It picks the icon and is passed to
	/// GUI_ChangeMaterial.
	/// </summary>
	private bool changeTexture = false;
	
	/// <summary>
	/// Remember that a touch is holding jump or speed, so that a touch found outside the button
	/// releases the hold and its highlight.
	/// </summary>
	private bool lastTouchJamp;
	private bool lastTouchBtnSpeed;
	
	private Texture2D _buttonTexture;
	private Texture2D _icoCloudy;
	private Texture2D _icoRain;
	private Texture2D _icoSunny;
	private Texture2D _icoSnow;
	private Texture2D _iconSummer;
	private Texture2D _iconWinter;
	
	/// <summary>
	/// Width of each center button for the panel drawn last, recomputed by each panel before it
	/// lays out its buttons.
	/// </summary>
	private float _localWidth;
	
	/// <summary>
	/// Sun component found in Start. The time-of-day panel reads and writes its hour, and the
	/// weather methods change its Light.
	/// </summary>
	private Sun sun;
	
	
	/// <summary>
	/// Uses the main panel rectangle as the touch rectangle and reports it, with touchLayer and the
	/// component's enabled state, to Controllers. It is called after layout, after each slide
	/// finishes and on enable or disable, so the reported rectangle follows the bar.
	/// </summary>
	private void UpdateToucheZone()
	{
		touchRect = _mainPanelRect;
		Controllers.UpdateSpecialRectangles(touchLayer, enabled, touchRect);
	}
	
	/// <summary>
	/// Handles touches on the fixed buttons. Jump is held while a touch on it is Began, Moved or
	/// Stationary and released on Ended or Canceled. Speed changes only when a touch ends inside
	/// its rectangle, like a click. Any other touch starts a tooltip timer. Nothing here runs
	/// during 3D model editing.
	/// </summary>
	public void OnTouchElement(Touch[] touches)
	{
		if(isUserManipulation3DModel)
		{
			return;
		}
		
		foreach(Touch item in touches)
		{
			Vector2 position = item.position;
			// Touch positions use a bottom-left origin and GUI rectangles a top-left one. With
			// Screen.height 1080, a touch at y 50 becomes 1030, inside a bar drawn along the
			// bottom.
			position.y = Screen.height-position.y;
			
			if (rectJump.Contains(position))
			{
				if (item.phase == TouchPhase.Began || item.phase == TouchPhase.Moved || item.phase == TouchPhase.Stationary)
				{
					SendSetJump(true);
					Backlight_rectJump(true);
					lastTouchJamp = true;
				}
				else
				{
					SendSetJump(false);
					Backlight_rectJump(false);
					lastTouchJamp = false;
				}
			}
			else
			{
				// A touch outside jump while jump was held releases it, so dragging off the button
				// ends the jump.
				if(lastTouchJamp)
				{
					SendSetJump(false);
					Backlight_rectJump(false);
					lastTouchJamp = false;
				}
				
				if (rectBtnSpeed.Contains(position))
				{
					if (item.phase == TouchPhase.Began || item.phase == TouchPhase.Moved || item.phase == TouchPhase.Stationary)
					{
						Backlight_rectBtnSpeed(true);
						lastTouchBtnSpeed = true;
					}
					else
					{
						// The speed change happens on Ended or Canceled inside the rectangle;
						// while the touch is held, the button is only highlighted.
						OnInput_Speed();
						Backlight_rectBtnSpeed(false);
						lastTouchBtnSpeed = false;
					}
				}
				else
				{
					if(lastTouchBtnSpeed)
					{
						Backlight_rectBtnSpeed(false);
						lastTouchBtnSpeed = false;
					}
				}
				
				// Tooltip timing for touches outside jump: a new touch records the time, a touch
				// that ends first closes any tooltip, and one still held after
				// timeShowToolTipBeforePause seconds shows the tooltip for its position.
				bool end = item.phase == TouchPhase.Ended || item.phase == TouchPhase.Canceled;
				bool begin = item.phase == TouchPhase.Began;
				
				if(begin && !end)
				{
					isTouchToolTip = true;
				 	timeTocuhToolTip = Time.time;
				}
				else if(isTouchToolTip)
				{
					if(end || begin)
					{
						isTouchToolTip = false;
						GUI_Tooltip.WaitForClose();	
					}
					
					if(Time.time - timeTocuhToolTip > timeShowToolTipBeforePause)
					{
						isTouchToolTip = false;
						ShowToolTipsFromInvertPosition(position);
					}
					
				}
				else if(end)
				{
					isTouchToolTip = false;
					GUI_Tooltip.WaitForClose();	
				}
				
			}
		}
	}
	
	/// <summary>
	/// Called when no touches are present: removes the highlight and ends any jump held by touch,
	/// so a lost Ended phase cannot leave the player jumping.
	/// </summary>
	public void OnNoTouches()
	{
		isBacklight = false;
		
		if(lastTouchJamp)
		{
			SendSetJump(false);
			Backlight_rectJump(false);
			lastTouchJamp = false;
		}
	}
	
	/// <summary>
	/// The value of enabled reported by UpdateToucheZone has just changed, so the touch zone is
	/// reported again in touch mode.
	/// </summary>
	private void OnEnable()
	{
		if(isTouchMode) UpdateToucheZone();
	}
	
	private void OnDisable()
	{
		if(isTouchMode) UpdateToucheZone();
	}
	
	/// <summary>
	/// Receives whether an undo is available and stores it as the undo icon, which all three undo
	/// buttons also check before calling ActionUndo.
	/// </summary>
	public void OnSetUndoButtonUser3DModel(bool state)
	{
		icoUndo = state? icoUndoOn : icoUndoOFF;
	}
	
	/// <summary>
	/// Answers Controllers.stateMainMenu. It is false only at the first level with both delegate
	/// stacks empty. Otherwise it is true when the main center panel is shown or any delegate is
	/// stacked; for example, at the second level with no delegates the answer is true.
	/// </summary>
	public void OnGetMainMenu()
	{
		bool extraButtonExist = bindDelegateCenterPanel.GetCountFunctions() > 0 || bindDelegateOtherPanel.GetCountFunctions() > 0;
		if (singleLeftButton && extraButtonExist == false)
		{
			Controllers.stateMainMenu = false;
		}
		else
		{
			extraButtonExist = centerPanel_MainPanelShow || extraButtonExist; 
			Controllers.stateMainMenu = extraButtonExist;
		}
	}
	
	/// <summary>
	/// Opening stops the other controllers and starts the slide-in. Closing resumes them, starts
	/// the slide-out and closes the language strip, including its floating-panel state in
	/// Controllers.
	/// </summary>
	public void OnSetMainMenu(bool state)
	{
		isShowingMainMenu = state;
		
		if (state)
		{
			Controllers.StopControllers();
			StartAnimation (true);
		}
		else
		{
			Controllers.RunControllers();
			StartAnimation (false);
			isLanguagePanelShow = false;
			isAboveSizeCenter = false;
			SendSetLangFloatPanel(false);
		}
	}
	
	/// <summary>
	/// Rebuilds the whole layout from the textures for the current screen width. Left side: left
	/// button at x 0, then separator, jump and speed. Right side, from the edge inward: right
	/// button, accelerometer, lock. With width 1280, buttons 80 and separators 4, jump is at 84,
	/// speed at 168, the center at 252, lock at 1032, and the center is 1032 - 4 - 252 = 776 wide.
	/// </summary>
	public void OnSetDefaultPosition()
	{
		// Places the color and texture panels directly above the bar.
		viewColorPanel.positionPanel.y = Screen.height-heigthLeftAndRightButtons - viewColorPanel.positionPanel.height;
		viewTexturesPanel.positionPanel.y = Screen.height-heigthLeftAndRightButtons - viewTexturesPanel.positionPanel.height;
	
		// Picks textures for the current width before any size is read from them; the speed icon
		// is then refreshed from the new set.
		SetCurrentIcons();
		_icoBtnBrowser = stateBtnBrowser? icoBtnBrowserOFF : icoBtnBrowserON;
		_iconAccelerometer = stateAccelerometer? icoAccelerometerON : icoAccelerometerOFF;
		_icoMouseLock = stateMouseLock? icoMouseLock :icoMouseUnlock;
		
		_icoJump = lastJumpsState? icoJumpSelection : icoJump;
		OnSetMoveSpeed(currentSpeedType);
		
		heigthLeftAndRightButtons = imagePanel.height;
		widthLeftAndRightButtons = icoLeftButton.width;
		_widthSeparator = icoSeparator.width;
		_heigthSeparator = icoSeparator.height;
		
		_icoJump = lastJumpsState? icoJumpSelection : icoJump;
		
		// Keeps the right button as back while center delegates are stacked and as exit otherwise.
		if(bindDelegateCenterPanel.GetCountFunctions() > 0)
			_rigthButtonTexture = icoRigthButtonBackSpace;
		else _rigthButtonTexture = icoRigthButtonExit;

		rectAnimateCameraAnimation.width = icoBtnBrowserON.width;
		rectAnimateCameraAnimation.height = icoBtnBrowserON.height;
		
		_icoBtnBrowser = stateBtnBrowser? icoBtnBrowserOFF : icoBtnBrowserON;
		_iconAccelerometer = stateAccelerometer? icoAccelerometerON : icoAccelerometerOFF;
		_icoMouseLock = stateMouseLock? icoMouseLock :icoMouseUnlock;
		
		_buttonTexture = changeTexture? icoTextureoOff : icoTextureOn;
		
		
		// Top of the bar when it is fully shown.
		int y = Screen.height-imagePanel.height;
		
		_rectSingleLeftButton = new Rect(0,y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		// At the first level and not sliding, every button except the left one is placed at
		// Screen.height, just below the visible area.
		if(singleLeftButton && !_showAnimation) y = Screen.height;
		
		rectJump = new Rect(_rectSingleLeftButton.x + _rectSingleLeftButton.width + _widthSeparator, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
				
		rectBtnSpeed = new Rect(rectJump.x + rectJump.width + _widthSeparator, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		
		_rectRightButton = new Rect(Screen.width-widthLeftAndRightButtons, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		rectAccelerometer = new Rect(_rectRightButton.x - _rectRightButton.width - _widthSeparator,y,widthLeftAndRightButtons, heigthLeftAndRightButtons);
				
		rectBtnLock = new Rect(rectAccelerometer.x - rectAccelerometer.width - _widthSeparator, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
				
		_mainPanelRect = new Rect(0, y, imagePanel.width, imagePanel.height);
		
		_widthCenter = rectBtnLock.x - _widthSeparator - (rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator);
		_centerMenuRectangle = new Rect(rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator, y, _widthCenter, heigthLeftAndRightButtons);
				
		rsep1 = new Rect(_rectSingleLeftButton.x + _rectSingleLeftButton.width, y, _widthSeparator, _heigthSeparator);
		rsep2 = new Rect(rectJump.x + rectJump.width, y, _widthSeparator, _heigthSeparator);
		rsep3 = new Rect(rectBtnSpeed.x + rectBtnSpeed.width, y, _widthSeparator, _heigthSeparator);
		rsep4 = new Rect(rectBtnLock.x - _widthSeparator, y, _widthSeparator,_heigthSeparator);
		rsep5 = new Rect(rectBtnLock.x + rectBtnLock.width, y, _widthSeparator,_heigthSeparator);
		rsep6 = new Rect(rectAccelerometer.x + rectAccelerometer.width, y, _widthSeparator,_heigthSeparator);
		
		// In 3D editing the center spans from rsep1 to rsep6 and covers the jump, speed, lock and
		// accelerometer slots. With rsep1 at 80 and rsep6 at 1196, the center starts at 84 and is
		// 1116 wide.
		if(isUserManipulation3DModel)
		{
			_widthCenter = rsep6.x - rsep1.x;
			_centerMenuRectangle = new Rect(rsep1.x + _widthSeparator, y, _widthCenter, heigthLeftAndRightButtons);
			
			if(userModeInput == UserModeInput.Moving || userModeInput == UserModeInput.Rotating)
			{
				if(userModeInput == UserModeInput.Moving)
				{
					icoBtnMove = icoBtnMoveOn;
					icoBtnRotate = icoBtnRotateOFF;
				}
				else
				{
					if(userModeInput == UserModeInput.Rotating)
					{
						icoBtnMove = icoBtnMoveOFF;
						icoBtnRotate = icoBtnRotateOn;
					}
				}
				
				UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.TimeOfDay);
				SetHorizontalRectangle(HorisontalSliderPosition.Accuracy3d);
			}
			else if(userModeInput == UserModeInput.SelectedSubObject)
			{
				// Five equal buttons with four separators between them: (width - 4 * separator) /
				// 5.
				_centerButtonWidth = (_centerMenuRectangle.width - 4*_widthSeparator)/5;
			}
			
			
			if(isViewColorPanel)
			{
				_centerButtonWidth = (_centerMenuRectangle.width - 4*_widthSeparator)/5;
			}
			
			if(viewTexturesPanel.enabled)
			{
				 ScaleTextureHorizontalViewTexturePanel();
			}
		}
		
		
		// Repeats the split between normal and editing layout. Normal mode restores the center
		// between speed and lock and hides the slider background. Editing mode also sets the
		// collision and visibility icons for the current mode.
		if(isUserManipulation3DModel == false)
		{
			_widthCenter = rectBtnLock.x - _widthSeparator - (rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator);
			_centerMenuRectangle = new Rect(rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator, y, _widthCenter, heigthLeftAndRightButtons);
			isDrawBackGroundHorizSlider = false;
		}
		else
		{
			_widthCenter = rsep6.x - rsep1.x;
			_centerMenuRectangle = new Rect(rsep1.x + _widthSeparator, y, _widthCenter, heigthLeftAndRightButtons);
			
			if(userModeInput == UserModeInput.Moving || userModeInput == UserModeInput.Rotating)
			{
				if(userModeInput == UserModeInput.Moving)
				{
					icoBtnMove = icoBtnMoveOn;
					icoBtnRotate = icoBtnRotateOFF;
				}
				else
				{
					if(userModeInput == UserModeInput.Rotating)
					{
						icoBtnMove = icoBtnMoveOFF;
						icoBtnRotate = icoBtnRotateOn;
					}
				}
			}
			else if(userModeInput == UserModeInput.SelectedSubObject)
			{
				_centerButtonWidth = (_centerMenuRectangle.width - 4*_widthSeparator)/5;
			}
			else if(userModeInput == UserModeInput.EnableCollisionSelectSubObject)
			{
				icoCollision = icoCollisionOn;
			}
			else if(userModeInput == UserModeInput.DisableCollisionSelectSubObject)
			{
				icoCollision = icoCollisionOFF;	
			}
			else if(userModeInput == UserModeInput.EnableVisibleSelectSubObject)
			{
				icoInvisible = icoInvisibleOFF;	
			}
			else if(userModeInput == UserModeInput.DisableVisibleSelectSubObject)
			{
				icoInvisible = icoInvisibleOn;	
			}
		}
		
		
		// When the bar is below the screen, the tooltip layer is none, so no center button
		// tooltips can appear.
		if(y == Screen.height)
		{
			UpdateCenterZones(y, ToolTipLayer.none);
		}
		else
		{
			UpdateCenterZones(y, toolTipLayer);
		}
		
		
		// Reapplies the last slider layout. SetHorizontalRectangle returns without change unless
		// the slider background is on.
		SetHorizontalRectangle(lastHorisontalSliderPosition);
		
		if(isTouchMode) UpdateToucheZone();
	}
	
	/// <summary>
	/// Sets the tooltip layer and computes the center button rectangles for it at height totalY. n
	/// equal buttons with n - 1 separators get (width - (n - 1) * separator) / n each; for 776 and
	/// three buttons that is 256, with the second at +260 and the third at +520. The none layer
	/// computes nothing.
	/// </summary>
	private void UpdateCenterZones(float totalY, ToolTipLayer argToolTipLayer)
	{
		toolTipLayer = argToolTipLayer;
		float value = 0;
		
		switch(toolTipLayer)
		{
		case ToolTipLayer.ToolTipLayer1:
			value = (_widthCenter - 2*_widthSeparator)/3;	
				
			rectBtnAnimateCamera = new Rect(_centerMenuRectangle);
			rectBtnAnimateCamera.y = totalY;
			rectBtnAnimateCamera.width = value;
				
			rectBtnSettings = new Rect(_centerMenuRectangle);
			rectBtnSettings.x = rectBtnSettings.x + _widthSeparator + value;
			rectBtnSettings.y = totalY;
			rectBtnSettings.width = value;
				
			rectBtnLunguages = new Rect(_centerMenuRectangle);
			rectBtnLunguages.x = rectBtnLunguages.x + 2*_widthSeparator + 2*value;
			rectBtnLunguages.y = totalY;
			rectBtnLunguages.width = value;
				
			break;
		case ToolTipLayer.ToolTipLayer2:
			value = (_widthCenter - 3*_widthSeparator)/4;
			
			rectBtnView = new Rect(_centerMenuRectangle);
			rectBtnView.y = totalY;
			rectBtnView.width = value;
				
			rectBtnSeasons = new Rect(_centerMenuRectangle);
			rectBtnSeasons.x = rectBtnSeasons.x + _widthSeparator + value;
			rectBtnSeasons.y = totalY;
			rectBtnSeasons.width = value;
				
			rectBtnTimeOfDay = new Rect(_centerMenuRectangle);
			rectBtnTimeOfDay.x = rectBtnTimeOfDay.x + 2*_widthSeparator + 2*value;
			rectBtnTimeOfDay.y = totalY;
			rectBtnTimeOfDay.width = value;
				
			rectBtnTexture = new Rect(_centerMenuRectangle);
			rectBtnTexture.x = rectBtnTexture.x + 3*_widthSeparator + 3*value;
			rectBtnTexture.y =totalY;
			rectBtnTexture.width = value;
			break;
			
		// The two arrows sit at the ends of the center. The right arrow's x works out to center x
		// + _widthCenter - right arrow width.
		case ToolTipLayer.View:
			
			rectBtnViewLeft = new Rect(_centerMenuRectangle);
			rectBtnViewLeft.y = totalY;
			rectBtnViewLeft.width = icoViewLeft.width;
				
			rectBtnViewRight = new Rect(_centerMenuRectangle);
			rectBtnViewRight.x = rectBtnViewLeft.x + icoViewLeft.width + (_widthCenter - (icoViewLeft.width + icoViewRight.width));
			rectBtnViewRight.y = totalY;
			rectBtnViewRight.width = icoViewRight.width;
		
			break;
		case ToolTipLayer.TimeOfDay:
			
			rectBtnTimeOfDayLeft = new Rect(_centerMenuRectangle);
			rectBtnTimeOfDayLeft.y = totalY;
			rectBtnTimeOfDayLeft.width = icoTimeOfDayLeft.width;
				
			rectBtnTimeOfDayRight = new Rect(_centerMenuRectangle);
			rectBtnTimeOfDayRight.x = rectBtnTimeOfDayLeft.x + icoTimeOfDayLeft.width + (_widthCenter - (icoTimeOfDayLeft.width + icoTimeOfDayRight.width));
			rectBtnTimeOfDayRight.y = totalY;
			rectBtnTimeOfDayRight.width = icoTimeOfDayRight.width;
			break;
		case ToolTipLayer.Seasons:
			value = (_widthCenter - _widthSeparator)/2;
			
			rectBtnSummer = new Rect(_centerMenuRectangle);
			rectBtnSummer.y = totalY;
			rectBtnSummer.width = value;
				
			rectBtnWinter = new Rect(_centerMenuRectangle);
			rectBtnWinter.x = rectBtnWinter.x + _widthSeparator + value;
			rectBtnWinter.y = totalY;
			rectBtnWinter.width = value;
			break;
		case ToolTipLayer.Summer:
			value = (_widthCenter - 2*_widthSeparator)/3;
			
			rectBtnSunny = new Rect(_centerMenuRectangle);
			rectBtnSunny.y = totalY;
			rectBtnSunny.width = value;
				
			rectBtnCloudy = new Rect(_centerMenuRectangle);
			rectBtnCloudy.x = rectBtnCloudy.x + _widthSeparator + value;
			rectBtnCloudy.y = totalY;
			rectBtnCloudy.width = value;
				
			rectBtnRain = new Rect(_centerMenuRectangle);
			rectBtnRain.x = rectBtnRain.x + 2*_widthSeparator + 2*value;
			rectBtnRain.y = totalY;
			rectBtnRain.width = value;
			break;
		case ToolTipLayer.Winter:
			value = (_widthCenter - 2*_widthSeparator)/3;
			
			rectBtnSunny = new Rect(_centerMenuRectangle);
			rectBtnSunny.y = totalY;
			rectBtnSunny.width = value;
				
			rectBtnCloudy = new Rect(_centerMenuRectangle);
			rectBtnCloudy.x = rectBtnCloudy.x + _widthSeparator + value;
			rectBtnCloudy.y = totalY;
			rectBtnCloudy.width = value;
				
			rectBtnSnow = new Rect(_centerMenuRectangle);
			rectBtnSnow.x = rectBtnSnow.x + 2*_widthSeparator + 2*value;
			rectBtnSnow.y = totalY;
			rectBtnSnow.width = value;
			break;
		}
		
		
	}
	
	/// <summary>
	/// OneTouch and MultiTouch both count as touch mode, which decides whether touch zones are
	/// reported to Controllers.
	/// </summary>
	public void OnChangeInput(ControllersScreenMode controllersMode)
	{
		this.controllersMode = controllersMode;
		
		switch(controllersMode)
		{
		case ControllersScreenMode.MouseCursorAndKeyBoard:
			{
				isTouchMode = false;
				break;
			}
		case ControllersScreenMode.OneTouch:
			{
				isTouchMode = true;
				break;
			}
		case ControllersScreenMode.MultiTouch:
			{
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
	
	public void OnChangeDataAssetLanguage(LangugesStrings.ShortData shortdata)
	{
	}
	
	public void OnShowHideExitDialog(bool state)
	{
		
	}
	
	/// <summary>
	/// Receives the confirmed browser state. The icon is inverted: an open browser shows the OFF
	/// texture.
	/// </summary>
	public void OnSetShowFBXImporterBrowser(bool state)
	{
		stateBtnBrowser = state;
		_icoBtnBrowser = stateBtnBrowser? icoBtnBrowserOFF : icoBtnBrowserON;
	}
	
	public void OnSetAccelerometer(bool state)
	{
		stateAccelerometer = state;
		_iconAccelerometer = stateAccelerometer? icoAccelerometerON : icoAccelerometerOFF;
	}
	
	public void OnSetLockY(bool state)
	{
		stateMouseLock = state;
		_icoMouseLock = stateMouseLock? icoMouseLock :icoMouseUnlock;
	}

	/// <summary>
	/// Stores the confirmed jump state so OnSetDefaultPosition can restore the highlighted jump
	/// icon after a relayout.
	/// </summary>
	public void OnSetJamp(bool state)
	{
		lastJumpsState = state;
		_icoJump = state? icoJumpSelection : icoJump; 
	}
	
	/// <summary>
	/// Stores the speed and picks its icon. If any speed icon is still missing, for example when
	/// this runs before Start, the textures are loaded first. A value not in the switch leaves the
	/// previous icon.
	/// </summary>
	public void OnSetMoveSpeed(ArcCharacterMotor.MoveSpeed speedType)
	{
		currentSpeedType = speedType;
		if(icoCrouch == null || icoWalk == null || icoRun == null || icoFastRun == null)
		{
			SetCurrentIcons();
		}
		
		switch(speedType)
		{
		case ArcCharacterMotor.MoveSpeed.Down: _speedIcon = icoCrouch; break;
		case ArcCharacterMotor.MoveSpeed.Walk: _speedIcon = icoWalk; break;
		case ArcCharacterMotor.MoveSpeed.Run: _speedIcon = icoRun; break;
		case ArcCharacterMotor.MoveSpeed.RunFast: _speedIcon = icoFastRun; break;
		}
	}
	
	/// <summary>
	/// Applies a 3D editing mode reported by Controllers; a repeat of the current mode is ignored.
	/// None restores the normal bar and, if the right button shows back, pops the top delegate.
	/// Other modes widen the center. Moving and Rotating push the object menu and the accuracy
	/// slider, sub-object modes push their menus, and the collision and visibility modes only
	/// update flags and icons.
	/// </summary>
	public void OnSetUserManipulation3DModel(UserModeInput userModeInput)
	{
		if(this.userModeInput == userModeInput) return;
		
		this.userModeInput = userModeInput;
		isUserManipulation3DModel = userModeInput != UserModeInput.None;
		
		
		// Top of the fully shown bar, used for the center area in both branches.
		int y = Screen.height-imagePanel.height;
		
		if(!isUserManipulation3DModel)
		{
			Input_RightBtnRect();
			
			_widthCenter = rectBtnLock.x - _widthSeparator - (rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator);
			_centerMenuRectangle = new Rect(rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator, y, _widthCenter, heigthLeftAndRightButtons);
			isDrawBackGroundHorizSlider = false;
			return;
		}
		
		_widthCenter = rsep6.x - rsep1.x;
		_centerMenuRectangle = new Rect(rsep1.x + _widthSeparator, y, _widthCenter, heigthLeftAndRightButtons);
		
		
		// The slider background is drawn for moving, rotating and deleting, and whenever the
		// texture-scale panel is the top delegate.
		isDrawBackGroundHorizSlider = (userModeInput == UserModeInput.Moving || userModeInput == UserModeInput.Rotating 
		                               || userModeInput == UserModeInput.DeleteSelectedObjects || bindDelegateCenterPanel.IsLastFunctionExist(MenuManager3dRootSelectTexture));
		
		if(userModeInput == UserModeInput.Moving || userModeInput == UserModeInput.Rotating)
		{
			if(userModeInput == UserModeInput.Moving)
			{
				icoBtnMove = icoBtnMoveOn;
				icoBtnRotate = icoBtnRotateOFF;
			}
			else if(userModeInput == UserModeInput.Rotating)
			{
				icoBtnMove = icoBtnMoveOFF;
				icoBtnRotate = icoBtnRotateOn;
			}
			
			AddNewGUIFunctionInCenterPanel(MenuManager3dRootObjects);
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.TimeOfDay);
			SetHorizontalRectangle(HorisontalSliderPosition.Accuracy3d);
		}
		else if(userModeInput == UserModeInput.SelectedSubObjects)
		{
			AddNewGUIFunctionInCenterPanel(MenuManager3dRootSubObjects);
		}
		else if(userModeInput == UserModeInput.SelectedSubObject)
		{
			AddNewGUIFunctionInCenterPanel(MenuManager3dRootSubObject);
			_centerButtonWidth = (_centerMenuRectangle.width - 4*_widthSeparator)/5;
		}
		else if(userModeInput == UserModeInput.EnableCollisionSelectSubObject)
		{
			isCollisionSubObjectSelected = true;
			icoCollision = icoCollisionOn;
		}
		else if(userModeInput == UserModeInput.DisableCollisionSelectSubObject)
		{
			isCollisionSubObjectSelected = false;
			icoCollision = icoCollisionOFF;	
		}
		else if(userModeInput == UserModeInput.EnableVisibleSelectSubObject)
		{
			isVisibleSubObjectSelected = true;
			icoInvisible = icoInvisibleOFF;	
		}
		else if(userModeInput == UserModeInput.DisableVisibleSelectSubObject)
		{
			isVisibleSubObjectSelected = false;
			icoInvisible = icoInvisibleOn;	
		}
		
		UpdateCenterZones(Screen.height-imagePanel.height, toolTipLayer);
	}
	
	/// <summary>
	/// Requests go to Controllers, which answers through OnSetUserManipulation3DModel.
	/// </summary>
	private void SendSetUserManipulation3DModel(UserModeInput userModeInput)
	{
		Controllers.SetUserManipulation3DModel(userModeInput);
	}
	
	/// <summary>
	/// Most Send methods below do nothing while a tooltip is showing, so pressing a button while
	/// its tooltip is visible does not trigger it. SendSetJump has no such check.
	/// </summary>
	private void SendShowMessageExitBox()
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.ShowHideExitDialog(true);
	}
	
	private void SendSetShowFBXImporterBrowser(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.SetShowFBXImporterBrowser(state);
	}
	
	private void SendSetAccelerometer(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.SetAccelerometer(state);		
	}
	
	private void SendSetMouseLock(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
		Controllers.SetLockY (state);	
	}
	
	private void SendSetJump(bool state)
	{
		Controllers.SetJamp(state);
	}
	
	/// <summary>
	/// Asks the character motor to step to its next speed; the result comes back through
	/// OnSetMoveSpeed.
	/// </summary>
	private void SendSetMoveSpeed()
	{
		if(GUI_Tooltip.IsShow() == false)
			ArcCharacterMotor.arcCharacterMotor.ChangeSpeedState();
	}
	
	private void SendSetHelpSpheres(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.SetHelpSpheres(state);
	}
	
	private void SendSetSnow(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.SetSnow(state);
	}
	
	private void SendSetRain(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.SetRain(state);
		
	}
	
	private void SendIsWinter(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.IsWinter(state);
	}
	
	private void SendSetLangFloatPanel(bool state)
	{
		if(GUI_Tooltip.IsShow() == false)
			Controllers.SetLangFloatPanel(state);
	}
	
	/// <summary>
	/// The delegate stacks are created here, before Start, because OnGUI, OnGetMainMenu and the
	/// layout code all read them.
	/// </summary>
	private void Awake()
	{
		bindDelegateCenterPanel = new BindDelegate();
		bindDelegateOtherPanel = new BindDelegate();
	}
	
	/// <summary>
	/// Order matters: textures are picked before any size is read from them, the flag buffer is
	/// sized before Update fills it, and OnSetDefaultPosition runs last so the layout uses all of
	/// the above.
	/// </summary>
	private void Start () 
	{
		sun = GameObject.Find (sunnyName).GetComponent<Sun>();

		SetCurrentIcons();
		SendSetHelpSpheres(true);
		
		heigthLeftAndRightButtons = imagePanel.height;
		widthLeftAndRightButtons = icoLeftButton.width;
		_widthSeparator = icoSeparator.width;
		_heigthSeparator = icoSeparator.height;
		
		_icoJump = icoJump;
		
		// Unless _rigthButtonTexture already equals one of the two right-button textures, it
		// starts as the exit texture.
		if(_rigthButtonTexture == icoRigthButtonBackSpace)
			_rigthButtonTexture = icoRigthButtonBackSpace;
		else if(_rigthButtonTexture == icoRigthButtonExit)
			_rigthButtonTexture = icoRigthButtonExit;
		else _rigthButtonTexture = icoRigthButtonExit;

		rectAnimateCameraAnimation.width = icoBtnBrowserON.width;
		rectAnimateCameraAnimation.height = icoBtnBrowserON.height;
		
		_icoBtnBrowser = stateBtnBrowser? icoBtnBrowserOFF : icoBtnBrowserON;
		
		// If the browser is marked open in the inspector, that state is sent to Controllers at
		// startup.
		if(stateBtnBrowser == true)
		{
			SendSetShowFBXImporterBrowser(stateBtnBrowser);
		}
		
		_iconAccelerometer = stateAccelerometer? icoAccelerometerON : icoAccelerometerOFF;
		_icoMouseLock = stateMouseLock? icoMouseLock :icoMouseUnlock;
		
		_buttonTexture = changeTexture? icoTextureoOff : icoTextureOn;

		// All entries become unselected (true); index 0 is then marked as the selected person and
		// language.
		UnselectedAllPerson();
		personSelection[0] = false;
		
		UnselectedAllLanguages();
		languageSelection[0] = false;
		
		// The scene starts with sunny summer weather: lights, skybox, fog, terrain and material
		// modes are set here.
		SunnySummerEnabled(0);
		
		bufLanguageFlags = new Texture2D[LangugesStrings.langugesStrings.languages.Length];
		
		rectHorSlider = new Rect();
		
		OnSetDefaultPosition();
		 
		UpdateToucheZone();
	}
	
	/// <summary>
	/// Sizes rectHorSlider so the left piece, right piece and a whole number of center pieces fill
	/// it, trimming the remainder equally from both ends. With width 700, end pieces of 20 and a
	/// center piece of 32: (700 - 40) % 32 = 20, so x moves by 10 and the width becomes 680, which
	/// holds 20 center pieces.
	/// </summary>
	private void SetHorizontalRectangle(HorisontalSliderPosition horisontalSliderPosition)
	{
		if(!isDrawBackGroundHorizSlider) return;
		
		lastHorisontalSliderPosition = horisontalSliderPosition;
		guiSkin.horizontalSlider.padding.left = 0;
		guiSkin.horizontalSlider.padding.right = 0;
		
		rectHorSlider.x = _centerMenuRectangle.x;
		rectHorSlider.y = _centerMenuRectangle.y;
		rectHorSlider.width = _centerMenuRectangle.width;
		rectHorSlider.height = _centerMenuRectangle.height;
		
		if(horisontalSliderPosition == HorisontalSliderPosition.View || horisontalSliderPosition == HorisontalSliderPosition.TimeOfDay)
		{
			rectHorSlider.x += icoViewLeft.width;
			rectHorSlider.width = _widthCenter - (icoViewLeft.width + icoViewRight.width);
			
			float toDelete = (rectHorSlider.width - leftPieceOfTexture.width - rightPieceOfTexture.width)%centerPieceOfTexture.width;
			rectHorSlider.x = rectHorSlider.x + toDelete/2;
			rectHorSlider.width = rectHorSlider.width - toDelete;
		}
		else if(horisontalSliderPosition == HorisontalSliderPosition.Accuracy3d)
		{
			// Accuracy layout: the slider takes half the center, the four buttons share the other
			// half (each (half - 4 * separator) / 4), and the slider starts after the first two
			// buttons.
			rectHorSlider.width = _widthCenter/2;
			_centerButtonWidth = (rectHorSlider.width - 4*_widthSeparator)/4;
			rectHorSlider.x = _centerMenuRectangle.x + 2*_centerButtonWidth + 2*_widthSeparator;
			
			float toDelete = (rectHorSlider.width - leftPieceOfTexture.width - rightPieceOfTexture.width)%centerPieceOfTexture.width;
			rectHorSlider.x = rectHorSlider.x + toDelete/2;
			rectHorSlider.width = rectHorSlider.width - toDelete;
			
			rectHorSliderDynamic = new Rect(rectHorSlider);
			rectHorSliderDynamic.x = rectHorSliderDynamic.x + toDelete/2;
			rectHorSliderDynamic.width = rectHorSliderDynamic.width - toDelete;
		}
		else if(horisontalSliderPosition == HorisontalSliderPosition.ScaleTexture)
		{
			// Texture-scale layout: the slider fills the center except one of five button slots.
			// The piece count is rounded to the nearest whole, so the trim can be negative and
			// widen the rect: 676 wide gives 19.875, rounded to 20, and a trim of -4, so x moves
			// back by 2 and the width becomes 680.
			_centerButtonWidth = (_centerMenuRectangle.width - 4*_widthSeparator)/5;
			rectHorSlider.width = _centerMenuRectangle.width - (_centerButtonWidth + _widthSeparator);
			
			countPlaceOfTexture = (int)Mathf.Round((rectHorSlider.width - (leftPieceOfTexture.width + rightPieceOfTexture.width))/centerPieceOfTexture.width);
			float toDelete = rectHorSlider.width - (leftPieceOfTexture.width + rightPieceOfTexture.width + centerPieceOfTexture.width*countPlaceOfTexture);
					
			rectHorSlider.x = rectHorSlider.x + toDelete/2;
			rectHorSlider.width = rectHorSlider.width - toDelete;
		}
		// Piece count used by OnGUI, truncated toward zero. Float division follows: 20 pieces give
		// 0.3 hours and 2.25 degrees per arrow press, and 0 pieces give infinity.
		countPlaceOfTexture = (int)Mathf.Abs((rectHorSlider.width - leftPieceOfTexture.width - rightPieceOfTexture.width)/centerPieceOfTexture.width);
		
		scaleTimeOfDay = 12f/countPlaceOfTexture/2f; 
		scaleView =  90f/countPlaceOfTexture/2f;
	}
 
	
	/// <summary>
	/// Drawn each GUI event. The panel and left button are always drawn; at the first level, when
	/// the bar is not sliding, the method stops there. Otherwise it draws the slider background,
	/// the fixed buttons (or only the outer separators in 3D editing), the right button, and then
	/// the center area.
	/// </summary>
	void OnGUI () 
	{
		GUI.DrawTexture(_mainPanelRect,imagePanel);
		
		if(isBacklight)
			GUI.DrawTexture(_rectBacklight, imageBacklight);
		
		// The left button reacts to clicks only in mouse mode; touches on it are handled in
		// FixedUpdate on TouchPhase.Began.
		if (GUI.Button(_rectSingleLeftButton, icoLeftButton, guiSkin.customStyles[4]))
		{
			if(controllersMode == ControllersScreenMode.MouseCursorAndKeyBoard)
				Input_Wandes();
		}
		
		if(singleLeftButton && !_showAnimation) return;
		
		if(isDrawBackGroundHorizSlider)
		{
			GUILayout.BeginArea(rectHorSlider);
			GUILayout.BeginHorizontal();
			
			// The background pieces are laid out only for events other than mouse events, so they
			// are drawn but never take a click from the slider over them.
			if(!Event.current.isMouse)
			{
				GUILayout.Button(leftPieceOfTexture, guiSkin.button, GUILayout.Width(leftPieceOfTexture.width), GUILayout.Height(leftPieceOfTexture.height));
				for (int i =0; i<countPlaceOfTexture; i++)
				{
					GUILayout.Button(centerPieceOfTexture, guiSkin.button, GUILayout.Width(centerPieceOfTexture.width), GUILayout.Height(centerPieceOfTexture.height));
				}
				GUILayout.Button(rightPieceOfTexture, guiSkin.button, GUILayout.Width(rightPieceOfTexture.width), GUILayout.Height(rightPieceOfTexture.height));
			}

			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		
		if(isUserManipulation3DModel)
		{
			GUI.DrawTexture(rsep1, icoSeparator);
			GUI.DrawTexture(rsep6, icoSeparator);
			
			GUI.DrawTexture(rsep1, icoSeparator);
			GUI.DrawTexture(rsep6, icoSeparator);
		}
		else
		{
			// The jump button's click result is ignored; mouse jumps are handled in Update from
			// press and release, so that holding the button keeps the jump on.
			GUI.Button(rectJump, _icoJump, guiSkin.button);
			// In touch mode the speed button's click is ignored here, because OnTouchElement
			// handles speed touches itself.
			if (GUI.Button(rectBtnSpeed, _speedIcon, guiSkin.button))
			{
				if(controllersMode == ControllersScreenMode.MouseCursorAndKeyBoard)
				OnInput_Speed();
			}
			if (GUI.Button(rectBtnLock, _icoMouseLock, guiSkin.button))
			{
				OnInput_LockY();
			}
			if (GUI.Button(rectAccelerometer, _iconAccelerometer, guiSkin.button))
			{
				OnInput_Accelerometer();
			}

			GUI.DrawTexture(rsep1, icoSeparator);
			GUI.DrawTexture(rsep2, icoSeparator);
			GUI.DrawTexture(rsep3, icoSeparator);
			GUI.DrawTexture(rsep4, icoSeparator);
			GUI.DrawTexture(rsep5, icoSeparator); 
			GUI.DrawTexture(rsep6, icoSeparator);
		}
		
		if(GUI.Button(_rectRightButton, _rigthButtonTexture, guiSkin.button))
		{
			Input_RightBtnRect();
		}
		
		// With the main panel shown, the center holds three equal buttons: browser, settings and
		// languages. Otherwise the top center delegate draws inside the same horizontal group.
		GUILayout.BeginArea(_centerMenuRectangle);
		GUILayout.BeginHorizontal();
		if(centerPanel_MainPanelShow)
		{
			_localWidth = (_widthCenter - 2*_widthSeparator)/3;
			
			if (GUILayout.Button(_icoBtnBrowser, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
				OnInput_SendSetShowFBXImporterBrowser();
			
			GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
			
			if (GUILayout.Button(icoSettings, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
				OnInput_Settings();
			
			GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
			
			if (GUILayout.Button(icoLanguages, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
				OnInput_Lunguages();
		}
		else
		{
			bindDelegateCenterPanel.TryRunOnlyLastFunction();
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	
	/// <summary>
	/// Opens the tooltip for whatever lies under a GUI-space position: first the fixed side
	/// buttons, then the center buttons of the current tooltip layer. The jump and left buttons
	/// have no tooltip here.
	/// </summary>
	private void ShowToolTipsFromInvertPosition(Vector2 position)
	{
		if(rectBtnSpeed.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", rectBtnSpeed, GUI_Tooltip.TypeToolTip.left);
		}
		else if(rectBtnLock.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", rectBtnLock, GUI_Tooltip.TypeToolTip.right);
		}
		else if(rectAccelerometer.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", rectAccelerometer, GUI_Tooltip.TypeToolTip.right);
		}
		else if(_rectRightButton.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", _rectRightButton, GUI_Tooltip.TypeToolTip.right);
		}
		
		switch(toolTipLayer)
		{
		case ToolTipLayer.ToolTipLayer1:
			{
				if(rectBtnAnimateCamera.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnAnimateCamera, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnSettings.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnSettings, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnLunguages.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnLunguages, GUI_Tooltip.TypeToolTip.center);
				}
				break;
			}
		case ToolTipLayer.ToolTipLayer2:
			{
				if(rectBtnView.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnView, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnSeasons.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnSeasons, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnTimeOfDay.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnTimeOfDay, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnTexture.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnTexture, GUI_Tooltip.TypeToolTip.center);
				}
				break;
				
			}
		case ToolTipLayer.View:
			{
				if(rectBtnViewLeft.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnViewLeft, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnViewRight.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnViewRight, GUI_Tooltip.TypeToolTip.center);
				}
				
				break;
				
			}
		case ToolTipLayer.TimeOfDay:
			{
				if(rectBtnTimeOfDayLeft.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnTimeOfDayLeft, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnTimeOfDayRight.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnTimeOfDayRight, GUI_Tooltip.TypeToolTip.center);
				}
				break;
				
			}
		case ToolTipLayer.Seasons:
			{
				if(rectBtnSummer.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnSummer, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnWinter.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnWinter, GUI_Tooltip.TypeToolTip.center);
				}
				break;
				
			}
		case ToolTipLayer.Summer: {
				if(rectBtnSunny.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnSunny, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnCloudy.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnCloudy, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnRain.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnRain, GUI_Tooltip.TypeToolTip.center);
				}
				break;
				
			}
		case ToolTipLayer.Winter: {
				if(rectBtnSunny.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnSunny, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnCloudy.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnCloudy, GUI_Tooltip.TypeToolTip.center);
				}
				else if(rectBtnSnow.Contains(position))
				{
					GUI_Tooltip.CreateToolTip("8", rectBtnSnow, GUI_Tooltip.TypeToolTip.center);
				}
				break;
				
			}
		}
	}
	
	private bool lastJumpsState;
	private ArcCharacterMotor.MoveSpeed currentSpeedType;
	private UserModeInput userModeInput;
	private bool isUserManipulation3DModel;
	private float _centerButtonWidth;
	
	private bool isShowingMainMenu;
	
	public int touchLayer;
	public Rect touchRect;
	
	private bool isTouchMode;
	
	bool isTouchToolTip;
	float timeTocuhToolTip;
	/// <summary>
	/// Seconds a press must be held before ShowToolTipsFromInvertPosition runs.
	/// </summary>
	public int timeShowToolTipBeforePause = 1;
	
	/// <summary>
	/// Slider rectangle built from rectHorSlider by the accuracy layout in SetHorizontalRectangle.
	/// </summary>
	private Rect rectHorSliderDynamic;
	
	private HorisontalSliderPosition lastHorisontalSliderPosition;
	
	/// <summary>
	/// Runs only while the main menu is open. It refreshes the language flag textures, then handles
	/// mouse input in mouse mode: jump starts on a press inside rectJump while no center delegates
	/// are stacked and ends on the next release anywhere, and a press held past
	/// timeShowToolTipBeforePause shows a tooltip.
	/// </summary>
	void Update() 
	{
		if(isShowingMainMenu == false)
		{
			return;
		}
		
		if(isLanguagePanelShow)
		{
			for(int i = 0; i < 7; i++)
			{
				// Unselected languages (true) show IconCountryFlag and the selected one shows
				// ActiveCountryFlag.
				bufLanguageFlags[i] = languageSelection[i] ? LangugesStrings.langugesStrings.languages[i].IconCountryFlag : LangugesStrings.langugesStrings.languages[i].ActiveCountryFlag;
			}
		}
		
		switch(controllersMode)
		{
		case ControllersScreenMode.MouseCursorAndKeyBoard:
			{
				Vector3 touchPoint = Input.mousePosition;
				// Mouse y counts from the bottom, so it is flipped to match GUI rectangles, as for
				// touches.
				touchPoint.y = Screen.height - touchPoint.y;
				
				bool getMouseButtonDown =  Input.GetMouseButtonDown(0);
				bool getMouseButtonUp =  Input.GetMouseButtonUp (0);
				
				if(countPanelGUIFunctions == 0)
				{
					if (getMouseButtonDown && rectJump.Contains(touchPoint) == true)
					{
						extraJamp = true;
						SendSetJump(true);
					}
				}
				if (extraJamp && getMouseButtonUp)
				{
					extraJamp = false;
					SendSetJump(false);
				}
				
				if(getMouseButtonDown && !getMouseButtonUp)
				{
					isTouchToolTip = true;
				 	timeTocuhToolTip = Time.time;
				}
				else if(isTouchToolTip)
				{
					// Releasing the button before the delay closes any tooltip; the held check
					// uses GetKey so it covers every frame, not only the release frame.
					if(!Input.GetKey(KeyCode.Mouse0))
					{
						isTouchToolTip = false;
						GUI_Tooltip.WaitForClose();	
					}
					
					if(Time.time - timeTocuhToolTip > timeShowToolTipBeforePause)
					{
						isTouchToolTip = false;
						ShowToolTipsFromInvertPosition(touchPoint);
					}
					
				}
				else if(getMouseButtonUp)
				{
					isTouchToolTip = false;
					GUI_Tooltip.WaitForClose();	
				}
				break;
			}
		case ControllersScreenMode.OneTouch:
			break;
		case ControllersScreenMode.MultiTouch:
			break;
		}
	}
	
	private bool isAboveSizeCenter = false;
	
	private float lastScaleTexture;
	
	/// <summary>
	/// Runs the slide animation and the MultiTouch handling. Sliding in moves every bar rect up
	/// until the panel top reaches Screen.height minus the bar height, then snaps them all there.
	/// Sliding out moves them down to Screen.height and returns to the first level. With height
	/// 1080 and a 100-pixel bar, the slide-in ends at 980, about 15 steps at 6.7 pixels each.
	/// </summary>
	void FixedUpdate()
	{
		if (_showAnimation == true)
		{
			_hideAnimation = false;
			float elapsed = Time.deltaTime / speedAnimationMenu;
			
			_centerMenuRectangle.y -= elapsed;
			_mainPanelRect.y -= elapsed;
			
			rectJump.y -= elapsed;
			rectAccelerometer.y -= elapsed;
			rectBtnSpeed.y -= elapsed;
			rectBtnLock.y -= elapsed;
			_rectRightButton.y -= elapsed;
			
			rsep1.y -= elapsed;
			rsep2.y -= elapsed;
			rsep3.y -= elapsed;
			rsep4.y -= elapsed;
			rsep5.y -= elapsed;
			rsep6.y -= elapsed;
			
			if (_mainPanelRect.y <= Screen.height - heigthLeftAndRightButtons)
			{
				float newY = Screen.height - heigthLeftAndRightButtons;
				
				_mainPanelRect.y = newY;
				
				_centerMenuRectangle.y = newY;
				
				rectJump.y = newY;
				rectAccelerometer.y = newY;
				rectBtnSpeed.y = newY;
				rectBtnLock.y = newY;
				_rectRightButton.y = newY;
				
				rsep1.y = newY;
				rsep2.y = newY;
				rsep3.y = newY;
				rsep4.y = newY;
				rsep5.y = newY;
				rsep6.y = newY;
				
				if(isTouchMode) UpdateToucheZone();
				
				_showAnimation = false;
			}
		}
		else
		if (_hideAnimation == true)
		{
			_showAnimation = false;
			float elapsed = Time.deltaTime / speedAnimationMenu;
			
			_centerMenuRectangle.y += elapsed;
			_mainPanelRect.y += elapsed;
			
			rectJump.y += elapsed;
			rectAccelerometer.y += elapsed;
			rectBtnSpeed.y += elapsed;
			rectBtnLock.y += elapsed;
			_rectRightButton.y += elapsed;
			
			rsep1.y += elapsed;
			rsep2.y += elapsed;
			rsep3.y += elapsed;
			rsep4.y += elapsed;
			rsep5.y += elapsed;
			rsep6.y += elapsed;
			
			if (_mainPanelRect.y >= Screen.height)
			{
				_mainPanelRect.y = Screen.height;
				
				_centerMenuRectangle.y = Screen.height;
				
				rectJump.y = Screen.height;
				rectAccelerometer.y = Screen.height;
				rectBtnSpeed.y = Screen.height;
				rectBtnLock.y = Screen.height;
				_rectRightButton.y = Screen.height;
				
				rsep1.y = Screen.height;
				rsep2.y = Screen.height;
				rsep3.y = Screen.height;
				rsep4.y = Screen.height;
				rsep5.y = Screen.height;
				rsep6.y = Screen.height;
				
				// The menu is reset to the first level only once the bar is fully off screen, so
				// the center panel stays drawn during the slide.
				SetGUIFirstLevel();		
				
				if(isTouchMode) UpdateToucheZone();
				
				_hideAnimation = false;
			}
		}		
		
		switch(controllersMode)
		{
		case ControllersScreenMode.MouseCursorAndKeyBoard:
			{
				break;
			}
		case ControllersScreenMode.OneTouch:
			{
				break;
			}
		case ControllersScreenMode.MultiTouch:
			{
				
				if(isLanguagePanelShow)
				{
					
					// While a finger rests on the scrolling strip without moving, the countdown
					// runs; when it ends the pressed highlight is restored.
					if(isTouchLangBegin && isFingerMoved == 	false)
					{
						if(isDelayTimeLangSelect)
						{
							if(_timeLangMoved > 0)
							{
								_timeLangMoved -= Time.deltaTime;
							}
							else
							{
								isDelayTimeLangSelect = false;
								SetStateLanguageSelection(true);
							}
						}
					}
					
					
					
					// Eases the strip toward the glide target at a rate proportional to the last
					// drag speed.
					if(isInercionalPanelLanguageStart && isAboveSizeCenter)
					{
						floatFlagsPanel.x = Mathf.Lerp(floatFlagsPanel.x, endInercialLangPosition, Time.deltaTime * Mathf.Abs(hScrollbarValue2*inercionalPanelLanguageStart)/6);
					}
				}
				
				
				if(Input.touchCount > 0)
				{
					for(int count = 0; count < Input.touchCount; count++)
					{
						Touch touch = Input.GetTouch(count);
						Vector2 touchPosition = touch.position;
						touchPosition.y = Screen.height-touchPosition.y;
						
						// A new touch on the left button toggles the menu once;
						// beginTouchInputWandes blocks further toggles until every finger is
						// lifted.
						if(touch.phase == TouchPhase.Began && _rectSingleLeftButton.Contains(touchPosition))
						{
							if(beginTouchInputWandes == false)
							{
								beginTouchInputWandes = true;
								Input_Wandes();
							}
							continue;
						}
						
						// A strip that fits the center only needs the pressed highlight. A wider
						// strip is dragged: Began records the start and delays the highlight,
						// Ended or Canceled snaps it back inside its limits, and Moved sets a
						// glide target.
						if(isLanguagePanelShow && _centerMenuRectangle.Contains(touchPosition))
						{
							
							if(isAboveSizeCenter == false)
							{
								SetStateLanguageSelection(true);
							}
							else
							{
								if(touch.phase == TouchPhase.Began)
								{
									
									startLangTouch = touch.position.x;
									SetFingerNotMovedAndEnableFocus();
									isTouchLangBegin = true;
									
								}
								else
								if(touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended)
								{
									
									
									SetFingerMovedAndDisableFocus();
									TryBackMovedLanguagePanel();
									isTouchLangBegin = false;
								}
								else
								if(touch.phase == TouchPhase.Moved)
								{
									SetFingerMovedAndDisableFocus();
									
									inercionalPanelLanguageStart = touch.deltaPosition.x;
									
									// Glide target from the drag delta: with x at -100 and a delta
									// of 8 it is -100 + 10 * 8 / 4 = -80. It is limited to at most
									// 50 and at least -(strip width - center width + 50).
									endInercialLangPosition = floatFlagsPanel.x + hScrollbarValue1*inercionalPanelLanguageStart / 4;
									
									if(endInercialLangPosition > 50) endInercialLangPosition = 50;
									
									float toEndPosition = -(floatFlagsPanel.width - _widthCenter + 50);
									
									if(endInercialLangPosition < toEndPosition)
									{
										endInercialLangPosition = toEndPosition;
									}
									
									
									
									// Gliding runs only if the finger actually moved this frame.
									isInercionalPanelLanguageStart = (Mathf.Abs(inercionalPanelLanguageStart) > 0);
								}
								
								else
								if(touch.phase == TouchPhase.Stationary)
								{
									isFingerMoved = false;
								}
								
								// While already positive, the edge indents follow the drag
								// distance from the start, capped at 50. The strip panel adds the
								// left indent and subtracts the right indent from its x on each
								// draw.
								if(floatFlagsPanel.x <= 0 && leftIndentLangBox > 0)
								{
									leftIndentLangBox = touch.position.x - startLangTouch;
									
									if(leftIndentLangBox > 50) leftIndentLangBox = 50;
								}
								else
								if(floatFlagsPanel.x > 0 && rightIndentLangBox > 0)
								{
									rightIndentLangBox = Mathf.Abs(startLangTouch - touch.position.x);
									if(rightIndentLangBox > 50) rightIndentLangBox = 50;
								}
							}
							continue;
						}
						
					}
				}
				else
				{
					// With no touches left, the left button can toggle again, and a drag whose end
					// phase was missed is finished here.
					beginTouchInputWandes = false;
					if(isLanguagePanelShow && isTouchLangBegin)
					{
						if(isAboveSizeCenter)
						{
							SetFingerMovedAndDisableFocus();
							TryBackMovedLanguagePanel();
							isTouchLangBegin = false;
						}
						
					}
				}
				break;
			}	
		}
	}
	
	/// <summary>
	/// Starts the hold countdown and hides the pressed look, so a touch that turns into a drag
	/// never flashes a pressed button.
	/// </summary>
	private void SetFingerNotMovedAndEnableFocus()
	{
		_timeLangMoved = timeLangMoved;
		isFingerMoved = false;
		SetStateLanguageSelection(false);
		isDelayTimeLangSelect = true;
	}
	
	/// <summary>
	/// Stops the countdown and keeps the pressed look hidden while the finger drags.
	/// </summary>
	private void SetFingerMovedAndDisableFocus()
	{
		isFingerMoved = true;
		SetStateLanguageSelection(false);
		isDelayTimeLangSelect = false;
	}
	
	/// <summary>
	/// Snaps the strip back after a drag past either end: x above 0 glides back to 0, and x beyond
	/// -(strip width - center width) glides to that limit, at a fixed speed factor of 1.
	/// </summary>
	private void TryBackMovedLanguagePanel()
	{
		SetFingerMovedAndDisableFocus();
		
		if(floatFlagsPanel.x > 0)
		{
			endInercialLangPosition = 0;
			
			inercionalPanelLanguageStart = 1;
			isInercionalPanelLanguageStart = true;
		}
		else
		{
			float toEndPosition = -(floatFlagsPanel.width - _widthCenter);
			
			if(floatFlagsPanel.x  < toEndPosition)
			{
				endInercialLangPosition = toEndPosition;
				inercionalPanelLanguageStart = 1;
				isInercionalPanelLanguageStart = true;
			}
		}
	}
		
	/// <summary>
	/// Called when the slide-out ends: both delegate stacks are cleared and only the left button
	/// remains.
	/// </summary>
	private void SetGUIFirstLevel()
	{
		isDrawBackGroundHorizSlider = false;
		
		bindDelegateCenterPanel.RemoveAllFunction();
		bindDelegateOtherPanel.RemoveAllFunction();
		
		singleLeftButton = true;
		SetToolTipLayer(ToolTipLayer.none);
	}
	
	/// <summary>
	/// Opening state: the exit texture, empty stacks and the three-button main center panel with
	/// its tooltip layer.
	/// </summary>
	private void SetGUISecondLevel()
	{
		isDrawBackGroundHorizSlider = false;
		
		SetExitTexture();
		
		bindDelegateCenterPanel.RemoveAllFunction();
		bindDelegateOtherPanel.RemoveAllFunction();
		
		singleLeftButton = false;
		centerPanel_MainPanelShow = true;
		
		SetToolTipLayer(ToolTipLayer.ToolTipLayer1);
	}
	
	private void SetGUIThirdLevel(AttachFunctionHandler function)
	{
		singleLeftButton = false;
		centerPanel_MainPanelShow = false;
		AddNewGUIFunctionInCenterPanel(function);
	}
	
	/// <summary>
	/// Pushes a center panel, switches the right button to back, and caches the stack size, which
	/// Update uses to decide whether a mouse press may start a jump.
	/// </summary>
	private void AddNewGUIFunctionInCenterPanel(AttachFunctionHandler function)
	{
		singleLeftButton = false;
		centerPanel_MainPanelShow = false;
		
		SetBackSpaceTexture();
		
		bindDelegateCenterPanel.TryAddFunction(function);
		countPanelGUIFunctions = bindDelegateCenterPanel.GetCountFunctions();
	}
	
	private BindDelegate bindDelegateCenterPanel;
	private BindDelegate bindDelegateOtherPanel;
	
	private int countPanelGUIFunctions;
	
	/// <summary>
	/// Back button. It closes the color and texture panels and the dynamic scroll bar. Then, based
	/// on the top delegate, it asks Controllers for the matching 3D mode: Moving when leaving
	/// sub-object menus, None when leaving the object menu. The single-sub-object case pops one
	/// extra entry. Finally it pops once and restores the tooltip layer of whatever is now on top.
	/// </summary>
	private void DeleteLastGUIFunctionFromCenterPanel()
	{
		isDrawBackGroundHorizSlider = false;
		viewColorPanel.enabled = false;
		Controllers.SetHorizntalScrollBar(false);
		isViewColorPanel = false;
		viewTexturesPanel.enabled = false;
		
		
		if(bindDelegateCenterPanel.IsLastFunctionExist(MenuManager3dRootSubObjects))
			SendSetUserManipulation3DModel(UserModeInput.Moving);
		
		if(bindDelegateCenterPanel.IsLastFunctionExist(MenuManager3dRootSubObject))
		{
			bindDelegateCenterPanel.TryRemoveLastFunction();
			SendSetUserManipulation3DModel(UserModeInput.Moving);
		}

		if(bindDelegateCenterPanel.IsLastFunctionExist(MenuManager3dRootObjects))
			SendSetUserManipulation3DModel(UserModeInput.None);
		
		bindDelegateCenterPanel.TryRemoveLastFunction();
		countPanelGUIFunctions = bindDelegateCenterPanel.GetCountFunctions();
		
		// An emptied stack returns to the main three-button panel with the exit texture.
		if(countPanelGUIFunctions == 0 && singleLeftButton == false && centerPanel_MainPanelShow == false)
		{
			SetExitTexture();
			singleLeftButton = false;
			centerPanel_MainPanelShow = true;
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.ToolTipLayer1);
		}
		else
		{
			
			// For a stack of settings, seasons and summer weather, popping the weather panel
			// leaves seasons on top, so the Seasons layer is restored.
			if(bindDelegateCenterPanel.IsLastFunctionExist(VersionMenu2_ShowSettingsPanel))
			{
				UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.ToolTipLayer2);
			}
			else if(bindDelegateCenterPanel.IsLastFunctionExist(ShowWeatherSammerPanel))
			{
				UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.Summer);
			}
			else if(bindDelegateCenterPanel.IsLastFunctionExist(ShowWeatherWinterPanel))
			{
				UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.Winter);
			}
			else if(bindDelegateCenterPanel.IsLastFunctionExist(VersionMenu2_ShowSeasonsPanel))
			{
				UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.Seasons);
			}
		}
	}
	
	private void AddNewGUIFunctionThenCenterpanelIsBusy(AttachFunctionHandler function)
	{
		bindDelegateOtherPanel.TryAddFunction(function);
	}
	
	public void DeleteLastGUIFunctionThenCenterpanelIsBusy()
	{
		isDrawBackGroundHorizSlider = false;
		bindDelegateOtherPanel.TryRemoveLastFunction();
	}
	
	/// <summary>
	/// Requests are ignored while a slide is running. Showing enters the second level, puts the bar
	/// at Screen.height and computes center zones at the final height; hiding clears the other
	/// stack and marks the center as having no tooltips before sliding out.
	/// </summary>
	private void StartAnimation(bool show)
	{
		if(_showAnimation == true || _hideAnimation == true)
		{
			return;
		}
		
		if(show == true)
		{
			SetGUISecondLevel();
			
			int y = Screen.height;
			
			_centerMenuRectangle.y = y;
			_mainPanelRect.y = y;
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.ToolTipLayer1);

			_showAnimation = true;
		}
		else
		{
			bindDelegateOtherPanel.RemoveAllFunction();
			SetExitTexture();
			UpdateCenterZones(Screen.height, ToolTipLayer.none);
			
			_hideAnimation = true;
		}
	}
	
	/// <summary>
	/// Left button: singleLeftButton is true at the first level, so it asks Controllers to open the
	/// menu, and false once the menu is open, so it asks to close it. It is ignored during 3D
	/// editing.
	/// </summary>
	private void Input_Wandes()
	{
		if(isUserManipulation3DModel) 
 		{
 			return;
 		}
		
		Controllers.SetMainMenu(singleLeftButton); 
	}
	
	private bool beginTouchInputWandes;
	
	/// <summary>
	/// Right button. It is ignored while a tooltip is shown, always closes the language strip, and
	/// then pops a panel or asks for the exit dialog depending on which texture the button shows.
	/// </summary>
	private void Input_RightBtnRect()
	{
		if(GUI_Tooltip.IsShow() == false)
		{
			if(isLanguagePanelShow)
			{
				isLanguagePanelShow = false;
				isAboveSizeCenter = false;
				SendSetLangFloatPanel(false);
			}
			

			
			if(_rigthButtonTexture == icoRigthButtonBackSpace)
			{
				DeleteLastGUIFunctionFromCenterPanel();
			}
			else if(_rigthButtonTexture == icoRigthButtonExit)
			{
				SendShowMessageExitBox();
			}
		}
	}
	
	/// <summary>
	/// Each toggle asks Controllers for the inverse of the last confirmed state; the icon changes
	/// only when the matching On... callback arrives.
	/// </summary>
	private void OnInput_SendSetShowFBXImporterBrowser()
	{
		SendSetShowFBXImporterBrowser(!stateBtnBrowser);
	}
	
	private void OnInput_Accelerometer()
	{
		SendSetAccelerometer(!stateAccelerometer);
	}
	
	private void OnInput_LockY()
	{
		SendSetMouseLock(!stateMouseLock);
	}
	
	/// <summary>
	/// Opens the language strip as a center panel. Its tooltip layer is none, so the flags have no
	/// tooltips.
	/// </summary>
	private void OnInput_Lunguages()
	{
		if(GUI_Tooltip.IsShow() == false)
		{
			isLanguagePanelShow = true;
			SetToolTipLayer(ToolTipLayer.none);
			AddNewGUIFunctionInCenterPanel(ShowPersonizeAndLanguagesPanel);
		}
	}

	private void OnInput_Settings()
	{
		if(GUI_Tooltip.IsShow() == false)
		{
			AddNewGUIFunctionInCenterPanel(VersionMenu2_ShowSettingsPanel);
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.ToolTipLayer2);
		}
	}
	
	private void OnInput_Speed()
	{
		SendSetMoveSpeed();
 	}

	/// <summary>
	/// The camera is captured here; ShowViewPanel tries Camera.current again whenever this is null.
	/// </summary>
	private void OnInput_View()
	{
		if(GUI_Tooltip.IsShow() == false)
		{
			mc = Camera.current;
			
			AddNewGUIFunctionInCenterPanel(ShowViewPanel);
			
			isDrawBackGroundHorizSlider = true;
			
			
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.View);
			SetHorizontalRectangle(HorisontalSliderPosition.View);
		}
	}
	
	/// <summary>
	/// Opens the summer and winter choice as a center panel.
	/// </summary>
	private void OnInputSeasons()
	{
		if(GUI_Tooltip.IsShow() == false)
		{
			SetGUIThirdLevel(VersionMenu2_ShowSeasonsPanel);
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.Seasons);
		}
	}
	
	/// <summary>
	/// Opens the time-of-day slider panel with its background pieces and the arrow tooltip
	/// rectangles.
	/// </summary>
	private void OnInputTimeOfDay()
	{
		if(GUI_Tooltip.IsShow() == false)
		{
			sun = sun.GetComponent<Sun>();
			
			isDrawBackGroundHorizSlider = true;
		
			SetGUIThirdLevel(ShowTimeOfDayPanel);
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.TimeOfDay);
			SetHorizontalRectangle(HorisontalSliderPosition.TimeOfDay);
		}
	}
	
	/// <summary>
	/// Toggles at once; unlike the other toggles, this one does not wait for a callback.
	/// </summary>
	private void OnInputTexture()
	{
		if(GUI_Tooltip.IsShow() == false)
		{
			changeTexture = !changeTexture;
			_buttonTexture = changeTexture? icoTextureoOff : icoTextureOn;
			GUI_ChangeMaterial.SetDefaultOrNewMaterial(changeTexture);
		}
	}
	
	private void SetBackSpaceTexture()
	{
		_rigthButtonTexture = icoRigthButtonBackSpace;
	}
	
	private void SetExitTexture()
	{
		_rigthButtonTexture = icoRigthButtonExit;
	}
	
	/// <summary>
	/// Marks every language as unselected (true); a selection then sets one entry false.
	/// </summary>
	private void UnselectedAllLanguages()
	{
		for(int i = 0; i < 7; i++)
		{
			languageSelection[i] = true;
		}
	}
	
	private void UnselectedAllPerson()
	{
		for(int i = 0; i < 20; i++)
		{
			personSelection [i] = true;
		}
	}
	
	[HideInInspector]
	public Texture2D[] bufLanguageFlags;
	
	private Texture2D imgShadowLangLeft;
	private Texture2D imgShadowLangRight;
	private Rect rectShadowLangLeft;
	private Rect rectShadowLangRight;
	private float leftIndentLangBox;
	private float rightIndentLangBox;
	private float maxScrollPosition2;
	public GUIStyle styleBox;
	private Rect floatFlagsPanel;
	
	private int countFlag;
	
	private float sumLength;
	private float widthOneGroupElement;
	private float flagsPanelExtraWidth = 20;
	
	/// <summary>
	/// Lays out the flag buttons. If they fit at natural width they are stretched to fill the
	/// center. If not, the strip keeps natural widths and scrolls. For seven 128-pixel flags with
	/// 4-pixel separators the strip needs 7 * 128 + 6 * 4 = 920 pixels; in a 776-pixel center it
	/// scrolls. At least one language is required, since the first flag's width is read.
	/// </summary>
	void ShowPersonizeAndLanguagesPanel()
	{
		countFlag = bufLanguageFlags.Length;
		float onceWidth = bufLanguageFlags[0].width + _widthSeparator;
		float needPanelWidth = countFlag * bufLanguageFlags[0].width + (countFlag-1)*_widthSeparator;
		
		if(needPanelWidth > _widthCenter)
		{
			widthOneGroupElement = onceWidth;
			sumLength = needPanelWidth;
			
			// The floating-panel state is sent to Controllers only when the strip changes between
			// fitting and scrolling.
			if(isAboveSizeCenter == false)
			{
				SendSetLangFloatPanel(true);
			}
			isAboveSizeCenter = true;
			
			floatFlagsPanel.x += leftIndentLangBox;
			floatFlagsPanel.x -= rightIndentLangBox;
		}
		else
		{
			widthOneGroupElement = (_widthCenter - (countFlag-1)*_widthSeparator) / countFlag;
			sumLength = countFlag*widthOneGroupElement - _widthSeparator;
			
			if(isAboveSizeCenter == true)
			{
				SendSetLangFloatPanel(false);
			}
			
			isAboveSizeCenter = false;
			floatFlagsPanel.x = 0; 
		}
		floatFlagsPanel.width = sumLength + flagsPanelExtraWidth;
		floatFlagsPanel.height = heigthLeftAndRightButtons;
		
		
		GUILayout.BeginArea(floatFlagsPanel);
		GUILayout.BeginHorizontal();
		
		for(int i = 0; i < countFlag; i++)
		{
			// A click sets the language, marks it as the only selection and shows its active flag
			// at once, before Update refreshes the flag buffer.
			if (GUILayout.Button(bufLanguageFlags[i], guiSkin.button, GUILayout.Width(widthOneGroupElement), GUILayout.Height(heigthLeftAndRightButtons)))
			{
				LangugesStrings.StaticSetLanguage(LangugesStrings.langugesStrings.languages[i].LanguageName);
				
				UnselectedAllLanguages();
				languageSelection[i] = false;

				bufLanguageFlags[i] =  LangugesStrings.langugesStrings.languages[i].ActiveCountryFlag;
			}
			
			if(i != countFlag-1)
			GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(heigthLeftAndRightButtons));
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		
		// Edge shadows show that more flags lie beyond that edge. After drawing, x is limited to
		// [-(strip width - center width + 50), 50], the same range as the drag target.
		if(isAboveSizeCenter)
		{
			hideLeft = floatFlagsPanel.x >= 0;
			hideRight = floatFlagsPanel.x < -(floatFlagsPanel.width - _widthCenter);
			
			if(hideLeft == false)
			{
				rectShadowLangLeft.width = imgShadowLangLeft.width;
				rectShadowLangLeft.height = imgShadowLangLeft.height;	
				GUI.DrawTexture(rectShadowLangLeft, imgShadowLangLeft); 
			}
			
			if(hideRight == false)
			{
				rectShadowLangRight.x = _widthCenter - imgShadowLangRight.width;
				rectShadowLangRight.width = imgShadowLangRight.width;
				rectShadowLangRight.height = imgShadowLangRight.height;
				GUI.DrawTexture(rectShadowLangRight, imgShadowLangRight);
			}
			if(floatFlagsPanel.x > 50) floatFlagsPanel.x = 50;
			
			float toEndPosition = -(floatFlagsPanel.width - _widthCenter + 50);
			
			if(floatFlagsPanel.x  < toEndPosition)
				{
					floatFlagsPanel.x  = toEndPosition;
				}
		} 
		else
		{
			hideLeft = true;
			hideRight = true;
		}
	}
	
	/// <summary>
	/// Four equal buttons: view, seasons, time of day and texture toggle, each (width - 3 *
	/// separator) / 4 wide.
	/// </summary>
	private void VersionMenu2_ShowSettingsPanel()
	{
		_localWidth = (_widthCenter - 3*_widthSeparator)/4;
		
		
		if (GUILayout.Button(icoView, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			OnInput_View();
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button(icoSeasons, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			OnInputSeasons();
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button(icoTimeOfDay, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			OnInputTimeOfDay();
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button(_buttonTexture, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			OnInputTexture();
		}
	}
	
	private Camera mc;
	
	private float scaleView = 1;
	
	/// <summary>
	/// Field-of-view control. The arrows step by scaleView and the slider covers 10 to 100 degrees;
	/// the arrows also clamp to that range, so 60 with a step of 2.25 becomes 57.75. Nothing is
	/// drawn until a camera is available, and arrows do nothing while a tooltip is shown.
	/// </summary>
	void ShowViewPanel()
	{
		if(mc == null)
		{
			mc = Camera.current;

			if(mc == null) return;
		}
		
		if (GUILayout.Button(icoViewLeft, guiSkin.button, GUILayout.Width(icoViewLeft.width), GUILayout.Height(icoViewLeft.height)) && GUI_Tooltip.IsShow() == false)
		{
			float value = mc.fieldOfView - scaleView;
			
			if(value <= 10)
			{
				mc.fieldOfView = 10; 
			}
			else
				mc.fieldOfView = value;
		}
		mc.fieldOfView = GUILayout.HorizontalSlider(mc.fieldOfView, 10, 100, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(_widthCenter - (icoViewLeft.width + icoViewRight.width)) , GUILayout.Height(centerPieceOfTexture.height));
		if (GUILayout.Button(icoViewRight, guiSkin.button, GUILayout.Width(icoViewRight.width), GUILayout.Height(icoViewRight.height)) && GUI_Tooltip.IsShow() == false)
		{
			float value = mc.fieldOfView + scaleView;
			if(value >= 100)
			{
				mc.fieldOfView = 100;
			}
			else
				mc.fieldOfView = value;
		}
	}
	
	/// <summary>
	/// Marks both seasons as unselected (true); the weather methods then set the current one false.
	/// </summary>
	private void UnselectedAllSeasons()
	{
		for(int i = 0; i < 2; i++)
		{
			seasonsSelection[i] = true;
		}
	}
	
	private bool[] seasonsSelection = new bool[2];
	
	/// <summary>
	/// Summer and winter buttons, each half the center minus one separator. Each opens its weather
	/// panel and tooltip layer, after the Version-specific selection step.
	/// </summary>
	private void VersionMenu2_ShowSeasonsPanel()
	{
		_localWidth = (_widthCenter - _widthSeparator)/2;
		
		if (GUILayout.Button (iconSummer, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			switch (Version)
			{
				case EnumMainMenu.menu2:
				{
					seasonsSelection[0] = false;
					seasonsSelection[1] = true;
					break;
				}
				
				case EnumMainMenu.menuBeta:
				{
					SunnySummerEnabled(0);
					break;
				}
			}
			
			SetGUIThirdLevel(ShowWeatherSammerPanel);
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.Summer);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button (iconWinter, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			switch (Version)
			{
				case EnumMainMenu.menu2:
				{
					seasonsSelection[1] = false;
					seasonsSelection[0] = true;
					break;
				}
				
				case EnumMainMenu.menuBeta:
				{
					SunnyWinterEnabled(0);
					break;
				}
			}
			
			SetGUIThirdLevel(ShowWeatherWinterPanel);
			UpdateCenterZones(Screen.height-imagePanel.height, ToolTipLayer.Winter);
		}
	}
	
	private bool[] weatherSummerSelection = new bool[3];
	
	private void UnselectedAllWeatherSummer()
	{
		for(int i = 0; i < 3; i++)
		{
			weatherSummerSelection[i] = true;
		}
	}
	
	/// <summary>
	/// Summer weather buttons. A button shows its selected icon only when summer is the current
	/// season and that weather index is selected, so after picking winter none of these shows as
	/// selected.
	/// </summary>
	void ShowWeatherSammerPanel()
	{
		_localWidth = (_widthCenter - 2*_widthSeparator)/3;
		
		_icoSunny = !weatherSummerSelection[0] && !seasonsSelection[0]? icoSunnySelected : icoSunny;
		if (GUILayout.Button(_icoSunny, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			SunnySummerEnabled(0);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		_icoCloudy = !weatherSummerSelection[1] && !seasonsSelection[0]? icoCloudySelected : icoCloudy;
		if (GUILayout.Button (_icoCloudy, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			CloudySummerEnabled(1);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		_icoRain = !weatherSummerSelection[2] && !seasonsSelection[0]? icoRainSelected : icoRain;
		if (GUILayout.Button (_icoRain, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))   && GUI_Tooltip.IsShow() == false)
		{
			CloudyAndRainEnabled(2);
		}
	}
	
	private bool[] weatherWinterSelection = new bool[3];
	
	private void UnselectedAllWeatherWinter()
	{
		for(int i = 0; i < 3; i++)
		{
			weatherWinterSelection[i] = true;
		}
	}
	
	/// <summary>
	/// Winter counterpart of the summer panel, checking seasonsSelection[1] and the winter weather
	/// flags.
	/// </summary>
	void ShowWeatherWinterPanel()
	{
		_localWidth = (_widthCenter - 2*_widthSeparator)/3;
		
		_icoSunny = !weatherWinterSelection[0] && !seasonsSelection[1]? icoSunnySelected : icoSunny;
		if (GUILayout.Button (_icoSunny, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			SunnyWinterEnabled(0);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		_icoCloudy = !weatherWinterSelection[1] && !seasonsSelection[1]? icoCloudySelected : icoCloudy;
		if (GUILayout.Button (_icoCloudy, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			CloudyWinterEnabled(1);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		_icoSnow = !weatherWinterSelection[2] && !seasonsSelection[1]? icoSnowSelected : icoSnow;
		if (GUILayout.Button (_icoSnow, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			CloudyAndSnowEnabled(2);
		}
	}
	
	/// <summary>
	/// Hour control for the sun: arrows step by scaleTimeOfDay and both arrows and slider keep hour
	/// within the sun's morning and evening bounds.
	/// </summary>
	private void ShowTimeOfDayPanel()
	{
		if (GUILayout.Button (icoTimeOfDayLeft, guiSkin.button, GUILayout.Width(icoTimeOfDayLeft.width), GUILayout.Height(icoTimeOfDayLeft.height)) && GUI_Tooltip.IsShow() == false)
		{
			float val = sun.hour - scaleTimeOfDay;
			if(val <= sun.BeginMorningHour)
			{	
				sun.hour = sun.BeginMorningHour;
			}
			else
				sun.hour = val;
		}
		
		sun.hour = GUILayout.HorizontalSlider(sun.hour, sun.BeginMorningHour, sun.EndEveningHour, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb , GUILayout.Width(_widthCenter - (icoTimeOfDayLeft.width + icoTimeOfDayRight.width)), GUILayout.Height(centerPieceOfTexture.height));
		
		if (GUILayout.Button (icoTimeOfDayRight, guiSkin.button, GUILayout.Width(icoTimeOfDayRight.width), GUILayout.Height(icoTimeOfDayRight.height)) && GUI_Tooltip.IsShow() == false)
		{
			float val = sun.hour + scaleTimeOfDay;
			if(val >= sun.EndEveningHour)
			{	
				sun.hour = sun.EndEveningHour;
			}
			else
				sun.hour = val;
		}
	}
	
	/// <summary>
	/// Object editing bar: move, rotate, an accuracy slider from 0.01 to 1 that writes straight
	/// into the model control, select sub-objects, and delete. The slider takes half the center
	/// width and each button takes _centerButtonWidth from the accuracy layout.
	/// </summary>
	private void MenuManager3dRootObjects()
	{
		if (GUILayout.Button (icoBtnMove, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			SendSetUserManipulation3DModel(UserModeInput.Moving);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		if (GUILayout.Button (icoBtnRotate, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			SendSetUserManipulation3DModel(UserModeInput.Rotating);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		_GUI_User3DModelControl.movingAccuracy = GUILayout.HorizontalSlider(_GUI_User3DModelControl.movingAccuracy, 0.01f, 1.0f, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb , GUILayout.Width(_widthCenter/2), GUILayout.Height(centerPieceOfTexture.height));
		
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button (icoBtnSelectSubObjects, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			SendSetUserManipulation3DModel(UserModeInput.SelectedSubObjects);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button (icoBtnDeleteSelectedObjects, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons))  && GUI_Tooltip.IsShow() == false)
		{
			SendSetUserManipulation3DModel(UserModeInput.DeleteSelectedObjects);
		}
	}
	
	private void MenuManager3dRootSubObjects()
	{

		
		
	}
	
	/// <summary>
	/// Exit callback of the color panel: clears the color flag, then acts like the right button to
	/// pop the color delegate.
	/// </summary>
	private void DisableViewColorPanel()
	{
		isViewColorPanel = false;
		Input_RightBtnRect();
	}
	
	private bool isViewColorPanel;
	private bool isCollisionSubObjectSelected;
	private bool isVisibleSubObjectSelected;
	private float scaleTexture;
	private float test;
	public float movingAccuracy = 0.18f;
	
	/// <summary>
	/// A blank box as wide as four buttons and three separators pushes the undo button into the
	/// fifth slot, where the sub-object menu has its undo button.
	/// </summary>
	private void ColorPanel()
	{
		GUILayout.Box(string.Empty, styleSeparator, GUILayout.Width(_widthSeparator*3 + 4*_centerButtonWidth), GUILayout.Height(_heigthSeparator));
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		if (GUILayout.Button (icoUndo, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			if(icoUndo == icoUndoOn)
			_GUI_User3DModelControl.ActionUndo();
		}
	}
	
	/// <summary>
	/// Sub-object editing bar with five buttons: textures, color, collision, visibility and undo.
	/// Collision and visibility request the opposite of their current flags, which
	/// OnSetUserManipulation3DModel updates.
	/// </summary>
	private void MenuManager3dRootSubObject()
	{
		if (GUILayout.Button (icoTextures, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			// The texture panel's exit callback runs the right-button logic, so closing that panel
			// pops its delegate like the back button does.
			viewTexturesPanel.functionExit = Input_RightBtnRect;
			
			viewTexturesPanel.positionPanel.x = 0;
			viewTexturesPanel.positionPanel.y = Screen.height-heigthLeftAndRightButtons - viewTexturesPanel.positionPanel.height;
			
			viewTexturesPanel.enabled = true;
			AddNewGUIFunctionInCenterPanel (MenuManager3dRootSelectTexture);
			
			 ScaleTextureHorizontalViewTexturePanel();
		}
		GUILayout.Box (icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		
		if (GUILayout.Button (icoColor, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			viewColorPanel.functionExit = DisableViewColorPanel;
			
			viewColorPanel.positionPanel.x = 0;
			viewColorPanel.positionPanel.y = Screen.height-heigthLeftAndRightButtons - viewColorPanel.positionPanel.height;
			
			viewColorPanel.enabled = true;
			isViewColorPanel = true;
			AddNewGUIFunctionInCenterPanel (ColorPanel);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button (icoCollision, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			if(isCollisionSubObjectSelected)
			{
				SendSetUserManipulation3DModel(UserModeInput.DisableCollisionSelectSubObject);	
			}
			else
			{
				SendSetUserManipulation3DModel(UserModeInput.EnableCollisionSelectSubObject);
			}
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button (icoInvisible, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			if(isVisibleSubObjectSelected)
			{
				SendSetUserManipulation3DModel(UserModeInput.DisableVisibleSelectSubObject);	
			}
			else
			{
				SendSetUserManipulation3DModel(UserModeInput.EnableVisibleSelectSubObject);
			}
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button (icoUndo, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			if(icoUndo == icoUndoOn)
			_GUI_User3DModelControl.ActionUndo();
		}
	}
	
	private void MenuManager3dRootSelectTexture()
	{
		GUILayout.Box(string.Empty, styleSeparator, GUILayout.Width(_widthSeparator*3 + 4*_centerButtonWidth), GUILayout.Height(_heigthSeparator));
		GUILayout.Box (icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button (icoUndo, guiSkin.button, GUILayout.Width(_centerButtonWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			if(icoUndo == icoUndoOn)
			_GUI_User3DModelControl.ActionUndo();
		}
	}
	
	private void SetSunIntensity(float intensity)
	{
		sun.GetComponent<Light>().intensity = intensity;
	}
	
	/// <summary>
	/// Sets the intensity of every light on objects tagged "BackSunny". Unity's
	/// FindGameObjectsWithTag throws if that tag is not defined in the project.
	/// </summary>
	private void SetBackIntensity(float intensity)
	{
		string _backName = "BackSunny";
		GameObject[] backs = GameObject.FindGameObjectsWithTag(_backName);
		foreach(GameObject back in backs)
		{
			back.GetComponent<Light>().intensity = intensity;
		}
	}
	
	private void SetFlare(bool state)
	{
		if(state)
			sun.GetComponent<Light>().flare = sunnyFlare;
		else
			sun.GetComponent<Light>().flare = null;
	}
	
	private void SetShadows(bool state)
	{
	}

	/// <summary>
	/// Sunny summer: full sun and back-light intensity, sunny skybox and flare, no fog, rain or
	/// snow. Every selection array is reset, then summer and the weather slot numberWeather (0 to
	/// 2) are marked as selected, and Controllers is told it is not winter.
	/// </summary>
	private void SunnySummerEnabled(int numberWeather)
	{
		SetSunIntensity(sunnyIntensity);
		SetBackIntensity(sunnyBackIntensity);
		RenderSettings.skybox = sunnySkyBox;
		SetShadows(true);
		
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Suny);
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Suny);
		
		DisbleFog();
		SendSetSnow(false);
		SendSetRain(false);
		
		SetFlare(true);
		
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		
		UnselectedAllSeasons();
		
		seasonsSelection[0] = false;
		weatherSummerSelection[numberWeather] = false;
		
		SendIsWinter(false);
	}
	
	/// <summary>
	/// Sunny winter: same lighting as sunny summer, but terrains and materials switch to snow mode
	/// and the winter flags are set.
	/// </summary>
	private void SunnyWinterEnabled(int numberWeather)
	{
		SetSunIntensity(sunnyIntensity);
		SetBackIntensity(sunnyBackIntensity);
		RenderSettings.skybox = sunnySkyBox;
		SetShadows(true);
		
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Snow);
		
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Snow);
		
		DisbleFog();
		SendSetSnow(false);
		SendSetRain(false);
		
		SetFlare(true);
		
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		
		UnselectedAllSeasons();
		
		seasonsSelection[1] = false;
		weatherWinterSelection[numberWeather] = false;
		
		SendIsWinter(true);
	}
	
	private void EnableFog()
	{
		RenderSettings.fog = true;
		RenderSettings.fogDensity = cloudyFogDensity;
	}
	
	private void DisbleFog()
	{
		RenderSettings.fog = false;
	}

	/// <summary>
	/// Cloudy summer: dim lights, cloudy skybox, no flare, no precipitation, and fog at the cloudy
	/// density divided by 1.1.
	/// </summary>
	private void CloudySummerEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Cloudy);
		
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Cloudy);
		
		DisbleFog();
		SetFlare(false);
		
		SendSetSnow(false);
		SendSetRain(false);
		
		RenderSettings.fog = true;
		RenderSettings.fogDensity = cloudyFogDensity/1.1f;
		
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		
		UnselectedAllSeasons();
		
		seasonsSelection[0] = false;
		weatherSummerSelection[numberWeather] = false;
		
		SendIsWinter(false);
	}
	
	/// <summary>
	/// Cloudy winter: the cloudy summer lighting and fog with snow-mode terrains and materials, but
	/// no falling snow.
	/// </summary>
	private void CloudyWinterEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Snow);
		
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Snow);
		
		DisbleFog();
		
		SendSetSnow(false);
		SendSetRain(false);
			
		
		SetFlare(false);
		
		RenderSettings.fog = true;
		RenderSettings.fogDensity = cloudyFogDensity/1.1f;
		
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		
		UnselectedAllSeasons();
		
		seasonsSelection[1] = false;
		weatherWinterSelection[numberWeather] = false;
		
		SendIsWinter(true);
	}
	
	/// <summary>
	/// Rain: cloudy lighting with full cloudy fog density and rain on.
	/// </summary>
	private void CloudyAndRainEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Cloudy);
		
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Cloudy);
		
		EnableFog();
		SetFlare(false);
		
		SendSetSnow(false);
		SendSetRain(true);
		
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		
		UnselectedAllSeasons();
		
		seasonsSelection[0] = false;
		weatherSummerSelection[numberWeather] = false;
		
		SendIsWinter(false);
	}
	
	/// <summary>
	/// Snow: cloudy lighting, snow-mode terrains and materials, full cloudy fog and falling snow
	/// on.
	/// </summary>
	private void CloudyAndSnowEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Snow);
		
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Snow);
		
		EnableFog();
		SetFlare(false);
		
		SendSetSnow(true);
		SendSetRain(false);
		
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		
		UnselectedAllSeasons();
		
		seasonsSelection[1] = false;
		weatherWinterSelection[numberWeather] = false;
		
		SendIsWinter(true);
	}
	
	/// <summary>
	/// Changes only the active layer; the rectangles of that layer keep whatever UpdateCenterZones
	/// last computed for it.
	/// </summary>
	private void SetToolTipLayer(ToolTipLayer argToolTipLayer)
	{
		toolTipLayer = argToolTipLayer;
	}
	
	private ToolTipLayer toolTipLayer;
	
	/// <summary>
	/// Which set of center rectangles ShowToolTipsFromInvertPosition checks; none disables center
	/// tooltips.
	/// </summary>
	private enum ToolTipLayer
	{
		Summer,
		Winter,
		Seasons,
		TimeOfDay,
		View,
		ToolTipLayer1,
		ToolTipLayer2,
		none
	}
	
	private enum WrapperToolTip
	{
		wrapperToolTipSettingsSpeed,
		wrapperToolTipLockY,
		wrapperToolTipAccelerometer,
		wrapperToolTipExecut,
		wrapperToolTipAnimateCamera,
		wrapperToolTipSettings,
		wrapperToolTipInfo,
		wrapperToolTipLunguages 
	}
	
	/// <summary>
	/// Layout cases of SetHorizontalRectangle. View and TimeOfDay share the arrow layout sized from
	/// the view arrows.
	/// </summary>
	private enum HorisontalSliderPosition
	{
		View,
		TimeOfDay,
		Accuracy3d,
		ScaleTexture
	}
	
	private void Backlight_rectJump(bool state)
	{
		Backlight(state, rectJump);
	}
	
	private void Backlight_rectBtnSpeed(bool state)
	{
		Backlight(state, rectBtnSpeed);
	}
	
	private void Backlight_rectAccelerometer(bool state)
	{
		Backlight(state, rectAccelerometer);
	}
	
	private void Backlight_rectBtnLock(bool state)
	{
		Backlight(state, rectBtnLock);
	}
	
	private void Backlight_rectRightButton(bool state)
	{
		Backlight(state, _rectRightButton);
	}
	
	/// <summary>
	/// Stores which rectangle to highlight; OnGUI draws imageBacklight there while the flag is set.
	/// </summary>
	private void Backlight(bool state, Rect rectBacklight)
	{
		_rectBacklight = rectBacklight;
		isBacklight = state; 
	}
	
	/// <summary>
	/// Copies the texture set of the first width band that contains Screen.width. If no band
	/// matches, every field keeps its old value, which is null before the first match. It also
	/// resets the shown toggle variants (collision on, visibility off, undo off, move and rotate
	/// off) and changes the GUISkin object itself, so other code drawing with this skin sees the
	/// new button and thumb textures.
	/// </summary>
	private void SetCurrentIcons()
	{
		foreach(MainMenuResolution mainMenuResolutionForeach in mainMenuResolution)
		{
			if(Screen.width >= mainMenuResolutionForeach.minHorizontalLenght && Screen.width <= mainMenuResolutionForeach.maxHorizontalLenght)
			{
				imagePanel = mainMenuResolutionForeach.icons.imagePanel;
				icoLeftButton = mainMenuResolutionForeach.icons.icoLeftButton;
				icoSeparator = mainMenuResolutionForeach.icons.icoSeparator;
				icoBtnBrowserON = mainMenuResolutionForeach.icons.icoBtnBrowserON;
				icoBtnBrowserOFF = mainMenuResolutionForeach.icons.icoBtnBrowserOFF;
				icoAccelerometerON = mainMenuResolutionForeach.icons.icoAccelerometerON;
				icoAccelerometerOFF = mainMenuResolutionForeach.icons.icoAccelerometerOFF;
				icoJump = mainMenuResolutionForeach.icons.icoJump;
				icoJumpSelection = mainMenuResolutionForeach.icons.icoJumpSelection;
				
				icoMouseLock = mainMenuResolutionForeach.icons.icoMouseLock;
				icoMouseUnlock = mainMenuResolutionForeach.icons.icoMouseUnlock;
				icoCrouch = mainMenuResolutionForeach.icons.icoCrouch;
				icoWalk = mainMenuResolutionForeach.icons.icoWalk;
				icoRun = mainMenuResolutionForeach.icons.icoRun;
				icoFastRun = mainMenuResolutionForeach.icons.icoFastRun;
	
				icoSettings = mainMenuResolutionForeach.icons.icoSettings;
				icoLanguages = mainMenuResolutionForeach.icons.icoLanguages;
				icoTextureOn = mainMenuResolutionForeach.icons.icoTextureOn;
				icoTextureoOff = mainMenuResolutionForeach.icons.icoTextureoOff;
				
				icoView = mainMenuResolutionForeach.icons.icoView;
				icoSeasons = mainMenuResolutionForeach.icons.icoSeasons;
				icoTimeOfDay = mainMenuResolutionForeach.icons.icoTimeOfDay;
				icoCloudy = mainMenuResolutionForeach.icons.icoCloudy;
				icoRain = mainMenuResolutionForeach.icons.icoRain;
				icoSnow = mainMenuResolutionForeach.icons.icoSnow;
				icoSunny = mainMenuResolutionForeach.icons.icoSunny;
				iconSummer = mainMenuResolutionForeach.icons.iconSummer;
				iconWinter = mainMenuResolutionForeach.icons.iconWinter;
				
				icoCloudySelected = mainMenuResolutionForeach.icons.icoCloudySelected;
				icoRainSelected = mainMenuResolutionForeach.icons.icoRainSelected;
				icoSnowSelected = mainMenuResolutionForeach.icons.icoSnowSelected;
				icoSunnySelected = mainMenuResolutionForeach.icons.icoSunnySelected;
				
				icoViewLeft = mainMenuResolutionForeach.icons.icoViewLeft;
				icoViewRight = mainMenuResolutionForeach.icons.icoViewRight;
				
				icoTimeOfDayLeft = mainMenuResolutionForeach.icons.icoTimeOfDayLeft;
				icoTimeOfDayRight = mainMenuResolutionForeach.icons.icoTimeOfDayRight;
				
				leftPieceOfTexture = mainMenuResolutionForeach.icons.leftPieceOfTexture;
				centerPieceOfTexture = mainMenuResolutionForeach.icons.centerPieceOfTexture;
				rightPieceOfTexture = mainMenuResolutionForeach.icons.rightPieceOfTexture;
				
				icoRigthButtonBackSpace = mainMenuResolutionForeach.icons.icoRigthButtonBackSpace;
				icoRigthButtonExit = mainMenuResolutionForeach.icons.icoRigthButtonExit;
				
				imgShadowLangLeft = mainMenuResolutionForeach.icons.imgShadowLangLeft;
				imgShadowLangRight = mainMenuResolutionForeach.icons.imgShadowLangRight;
				
				imageBacklight = mainMenuResolutionForeach.icons.imageBacklight;
				
				icoTextures = mainMenuResolutionForeach.icons.icoTextures;
				icoColor = mainMenuResolutionForeach.icons.icoColor;
				
				icoCollisionOn = mainMenuResolutionForeach.icons.icoCollisionOn;
				icoCollisionOFF = mainMenuResolutionForeach.icons.icoCollisionOFF;
				icoCollision = icoCollisionOn;
				
				icoInvisibleOn = mainMenuResolutionForeach.icons.icoInvisibleOn;
				icoInvisibleOFF = mainMenuResolutionForeach.icons.icoInvisibleOFF;
				icoInvisible = icoInvisibleOFF;
				
				icoUndoOn = mainMenuResolutionForeach.icons.icoUndoOn;
				icoUndoOFF = mainMenuResolutionForeach.icons.icoUndoOFF;
				icoUndo = icoUndoOFF;
				
				icoBtnSelectSubObjects = mainMenuResolutionForeach.icons.icoBtnSelectSubObjects;
				icoBtnDeleteSelectedObjects = mainMenuResolutionForeach.icons.icoBtnDeleteSelectedObjects;
				
				icoBtnMoveOn = mainMenuResolutionForeach.icons.icoBtnMoveOn;
				icoBtnMoveOFF = mainMenuResolutionForeach.icons.icoBtnMoveOFF;
				icoBtnMove = icoBtnMoveOFF;

				icoBtnRotateOn = mainMenuResolutionForeach.icons.icoBtnRotateOn;
				icoBtnRotateOFF = mainMenuResolutionForeach.icons.icoBtnRotateOFF;
				icoBtnRotate = icoBtnRotateOFF; 
		
				guiSkin.button.active.background = imageBacklight;
				
				// Remembered so that SetStateLanguageSelection can restore the pressed background
				// after hiding it.
				tempActive = imageBacklight;
				
				guiSkin.horizontalSliderThumb.active.background = mainMenuResolutionForeach.icons.icoBallActive;
				guiSkin.horizontalSliderThumb.normal.background = mainMenuResolutionForeach.icons.icoBall;

				guiSkin.horizontalSliderThumb.fixedWidth = 		mainMenuResolutionForeach.icons.icoBall.width;
				guiSkin.horizontalSliderThumb.fixedHeight = 	mainMenuResolutionForeach.icons.icoBall.height;
			
				OnSetMoveSpeed(currentSpeedType);
				
				leftThumbHorizantalIndent = mainMenuResolutionForeach.leftThumbHorizantalIndent;
				rightThumbHorizantalIndent = mainMenuResolutionForeach.rightThumbHorizantalIndent;
				
				break;
			}
			
		}
	}
	
	/// <summary>
	/// Hides the pressed-button background by setting it to null, or restores the remembered
	/// texture. The skin is shared by every button here, so this affects all of them, not only the
	/// flags.
	/// </summary>
	private void SetStateLanguageSelection(bool state)
	{
		if(tempActive == null)
		{
			tempActive = guiSkin.button.active.background;
		}
		
		guiSkin.button.active.background = state? tempActive : null;
	}
	
	private void CallBackScaleTextureValue(float currentValue)
	{		
		viewTexturesPanel.SetCurrentMaterialScale(currentValue);
	}
	
	/// <summary>
	/// Sets up the dynamic texture-scale slider from 0 to 10, starting at the current material
	/// scale. It spans the first four button slots and three separators, inset 10 pixels at each
	/// end. Setting enabled to false and then true runs OnDisable and OnEnable, which report the
	/// touch zone again in touch mode.
	/// </summary>
	private void ScaleTextureHorizontalViewTexturePanel()
	{
		DynamicHorizontalSlider.HorizontalScroolBarData scrollBarData = new DynamicHorizontalSlider.HorizontalScroolBarData();
		scrollBarData.currentValue = viewTexturesPanel.GetCurrentMaterialScale();
		scrollBarData.minValue = 0;
		scrollBarData.maxValue = 10;
		scrollBarData.functionOnChangeValue = CallBackScaleTextureValue;
		scrollBarData.rectDestination = new Rect(_centerMenuRectangle.x + 10, _centerMenuRectangle.y, _widthSeparator*3 + 4*_centerButtonWidth - 20, _heigthSeparator);
		
		Controllers.InitHorizontalScroolBar(scrollBarData);
		Controllers.SetHorizntalScrollBar(true);
		
		enabled = false;
		enabled = true;
	}
}
