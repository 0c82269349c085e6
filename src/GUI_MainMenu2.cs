/*
 * Draws and drives a menu bar along the bottom of the screen with Unity's immediate-mode GUI. The
 * bar holds a fixed left toggle button, jump and speed buttons, lock and accelerometer toggles, a
 * back/exit button, and a center area for nested panels: settings, field of view, seasons,
 * weather, time of day, quality and language flags. OnSetDefaultPosition lays out every rectangle
 * from the textures picked for the current screen width. FixedUpdate slides those rectangles up or
 * down, and OnGUI, the touch handlers and the tooltip hit test all read them. Nested center panels
 * are a stack of draw functions in bindDelegateCenterPanel: OnGUI runs only the top one, and the
 * right button pops it. User actions go out through Controllers and other static services, and the
 * public On* methods take the resulting states and swap the icons.
 */
using System;
using UnityEngine;

public class GUI_MainMenu2 : MonoBehaviour
{
	/// <summary>
	/// Menu variant. Only the season panel reads it: menu2 marks the chosen season, menuBeta
	/// applies a sunny preset, and menu1 matches no case there.
	/// </summary>
	public enum EnumMainMenu
	{
		menu1,
		menu2,
		menuBeta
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
	/// Names the set of buttons that fills the center rectangle. UpdateCenterZones builds hit
	/// rectangles for that set, and ShowToolTipsFromInvertPosition tests only those rectangles;
	/// none leaves the center without tooltip targets.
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

	/// <summary>
	/// Textures for one screen-width band. SetCurrentIcons copies them into the private fields of
	/// the same names, and the layout code reads their pixel sizes.
	/// </summary>
	[Serializable]
	public class Icons
	{
		public Texture2D imagePanel;

		public Texture2D icoLeftButton;

		public Texture2D icoSeparator;

		public Texture2D icoBtnAnimateCameraON;

		public Texture2D icoBtnAnimateCameraOFF;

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

		public Texture2D icoInfoOn;

		public Texture2D icoInfoOff;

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

		public Texture2D icoQuality;

		public Texture2D icoQualityLow;

		public Texture2D icoQualityMedium;

		public Texture2D icoQualityFine;

		public Texture2D icoQualityExelent;

		public Texture2D icoQualityLowActive;

		public Texture2D icoQualityMediumActive;

		public Texture2D icoQualityFineActive;

		public Texture2D icoQualityExelentActive;
	}

	/// <summary>
	/// One screen-width band. SetCurrentIcons takes the first entry whose inclusive min..max range
	/// contains Screen.width. With bands 0–1024 and 1025–4096, a width of 1280 selects the second
	/// band.
	/// </summary>
	[Serializable]
	public class MainMenuResolution
	{
		public string comment = "__x__";

		/// <summary>
		/// Both bounds are inclusive, so where two bands overlap the earlier array entry wins.
		/// </summary>
		public float minHorizontalLenght;

		public float maxHorizontalLenght;

		/// <summary>
		/// Copied into the component's fields of the same name, which OnGUI uses to compute the
		/// slider padding.
		/// </summary>
		public float leftThumbHorizantalIndent;

		public float rightThumbHorizantalIndent;

		public Icons icons;
	}

	/// <summary>
	/// Read only by VersionMenu2_ShowSeasonsPanel.
	/// </summary>
	public EnumMainMenu Version;

	/// <summary>
	/// While true, the animate-camera button shows the OFF texture. If it is true at Start, the
	/// animated camera is requested.
	/// </summary>
	public bool stateAnimateCamera;

	/// <summary>
	/// Divisor for the slide speed. Each fixed step moves the bar by Time.deltaTime /
	/// speedAnimationMenu pixels, and inside FixedUpdate Time.deltaTime is the fixed step. For
	/// example, 0.02 / 0.003 ≈ 6.67 px per step, so a 64 px bar appears in about 10 steps.
	/// </summary>
	public float speedAnimationMenu = 0.003f;

	/// <summary>
	/// Sun light intensity for the two sunny presets. cloudyIntensity is used by the cloudy, rain
	/// and snow presets.
	/// </summary>
	public float sunnyIntensity = 0.5f;

	public float cloudyIntensity = 0.3f;

	public float sunnyBackIntensity = 0.05f;

	/// <summary>
	/// Fog density for the sunny presets and for both plain cloudy presets. cloudyFogDensity is
	/// used only by the rain and snow presets.
	/// </summary>
	public float sunnyFogDensity = 0.01f;

	public float cloudyFogDensity = 0.06f;

	/// <summary>
	/// These defaults hold only until SetCurrentIcons finds a matching band and overwrites them.
	/// </summary>
	public float leftThumbHorizantalIndent = 270f;

	public float rightThumbHorizantalIndent = 267f;

	public float langPanelDelayPause;

	/// <summary>
	/// Applied to the "BackSunny"-tagged lights by every cloudy, rain and snow preset. It defaults
	/// to 0.
	/// </summary>
	public float cloudyBackIntensity;

	public GUISkin guiSkin;

	public GUIStyle styleSeparator;

	public Flare sunnyFlare;

	public Material sunnySkyBox;

	public Material cloudySkyBox;

	/// <summary>
	/// OnSetAnimateCamera enables exactly one of FPC_Camera and AnimateCamera at a time.
	/// </summary>
	public GameObject FPC_Camera;

	public GameObject AnimateCamera;

	/// <summary>
	/// Supplies the light that the weather presets change and the hour range that the time-of-day
	/// panel edits.
	/// </summary>
	public Sun sun;

	/// <summary>
	/// Must hold a band that covers the current Screen.width. Otherwise the private textures stay
	/// null, and Start and OnSetDefaultPosition fail when they read texture sizes.
	/// </summary>
	public MainMenuResolution[] mainMenuResolution;

	/// <summary>
	/// When set, OnGUI draws imageBacklight over _rectBacklight. Backlight sets it, and OnNoTouches
	/// clears it.
	/// </summary>
	private bool isBacklight;

	/// <summary>
	/// True while a still press on the scrolling flag strip waits out _timeLangMoved before the
	/// pressed highlight comes back.
	/// </summary>
	private bool isDelayTimeLangSelect;

	private bool isLanguagePanelShow;

	/// <summary>
	/// A touch began on the scrolling flag strip and has not yet ended.
	/// </summary>
	private bool isTouchLangBegin;

	private bool isFingerMoved;

	/// <summary>
	/// While set, FixedUpdate keeps easing floatFlagsPanel.x toward endInercialLangPosition.
	/// </summary>
	private bool isInercionalPanelLanguageStart;

	/// <summary>
	/// Latch so a touch on the left button calls Input_Wandes once. FixedUpdate clears it when no
	/// fingers are down.
	/// </summary>
	private bool beginTouchInputWandes;

	/// <summary>
	/// Scales finger travel into scroll distance: target = x + 10 × delta / 4. An 8 px finger delta
	/// moves the target 20 px.
	/// </summary>
	private float hScrollbarValue1 = 10f;

	/// <summary>
	/// Used inside Mathf.Abs for the easing rate: rate = deltaTime × |−10 × delta| / 6. A delta of
	/// 8 at a 0.02 s step gives 0.27 of the remaining distance per step.
	/// </summary>
	private float hScrollbarValue2 = -10f;

	/// <summary>
	/// Seconds a still press on the flag strip must last before the pressed highlight is restored.
	/// </summary>
	private float timeLangMoved = 0.4f;

	/// <summary>
	/// Step for the field-of-view arrow buttons. OnGUI recomputes it from the slider piece count.
	/// </summary>
	private float scaleView = 1f;

	/// <summary>
	/// Step in hours for the time-of-day arrow buttons. OnGUI recomputes it the same way.
	/// </summary>
	private float scaleTimeOfDay = 0.2f;

	private float _timeLangMoved;

	/// <summary>
	/// Screen x of the touch that began on the flag strip. The pull offsets are measured from it.
	/// </summary>
	private float startLangTouch;

	private float inercionalPanelLanguageStart;

	private float endInercialLangPosition;

	/// <summary>
	/// Holds the pressed-state button background so that SetStateLanguageSelection(true) can put it
	/// back after clearing it.
	/// </summary>
	private Texture2D tempActive;

	private Rect _rectBacklight;

	/// <summary>
	/// The private textures from here on are per-band copies set by SetCurrentIcons. They must be
	/// filled before Start or OnSetDefaultPosition reads their widths and heights.
	/// </summary>
	private Texture2D imagePanel;

	private Texture2D icoLeftButton;

	private Texture2D icoSeparator;

	private Texture2D icoBtnAnimateCameraON;

	private Texture2D icoBtnAnimateCameraOFF;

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

	private Texture2D icoInfoOn;

	private Texture2D icoInfoOff;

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

	private Texture2D icoQualityLow;

	private Texture2D icoQualityMedium;

	private Texture2D icoQualityFine;

	private Texture2D icoQualityExelent;

	private Texture2D icoQualityLowActive;

	private Texture2D icoQualityMediumActive;

	private Texture2D icoQualityFineActive;

	private Texture2D icoQualityExelentActive;

	/// <summary>
	/// Also acts as a mode flag. Input_RightBtnRect compares it with the back and exit textures to
	/// decide between popping a center panel and opening the exit dialog.
	/// </summary>
	private Texture2D _rigthButtonTexture;

	/// <summary>
	/// The icons actually drawn. Each is chosen from the matching state flag whenever that flag
	/// changes.
	/// </summary>
	private Texture2D _icoBtnAnimateCamera;

	private Texture2D _icoJump;

	private Texture2D _icoMouseLock;

	private Texture2D _speedIcon;

	private Texture2D _iconAccelerometer;

	/// <summary>
	/// Pressed/backlight texture for the current band. SetCurrentIcons assigns it to the skin's
	/// button active background.
	/// </summary>
	[HideInInspector]
	public Texture2D imageBacklight;

	/// <summary>
	/// Background of the whole bar. FixedUpdate compares its y against the end positions to stop
	/// the slide, and UpdateToucheZone registers it as the touch area.
	/// </summary>
	[HideInInspector]
	public Rect _mainPanelRect;

	/// <summary>
	/// Gap between the speed and lock buttons. OnGUI opens a GUILayout area here, so panel
	/// functions lay out in coordinates relative to it.
	/// </summary>
	[HideInInspector]
	public Rect _centerMenuRectangle;

	/// <summary>
	/// Never moved by FixedUpdate, so the left button stays reachable at the bottom edge while the
	/// rest of the bar is hidden.
	/// </summary>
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
	/// Rebuilt on every OnGUI pass while the slider background is drawn.
	/// </summary>
	[HideInInspector]
	public Rect rectHorSlider;

	/// <summary>
	/// The six separators around the fixed buttons. They slide with the bar.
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
	/// True when the shadow on that edge of the flag strip is hidden because no flags lie beyond
	/// that edge.
	/// </summary>
	private bool hideLeft;

	private bool hideRight;

	private Rect langButtonsPosition;

	private int countRotate;

	/// <summary>
	/// Number of center tiles in the slider background. It also sets the arrow-button step sizes.
	/// </summary>
	private int countPlaceOfTexture;

	/// <summary>
	/// At most one of these two flags is set. StartAnimation ignores requests while either is set,
	/// and FixedUpdate clears the other one each step.
	/// </summary>
	private bool _showAnimation;

	private bool _hideAnimation;

	/// <summary>
	/// Makes OnGUI draw the tiled slider background. The view and time-of-day entries set it, and
	/// leaving a level or popping a panel clears it.
	/// </summary>
	private bool isDrawBackGroundHorizSlider;

	private bool jampStart;

	/// <summary>
	/// Set when a mouse press starts on the jump button, so releasing the button anywhere ends the
	/// jump.
	/// </summary>
	private bool extraJamp;

	private bool stateAccelerometer;

	private bool stateMouseLock;

	private float _widthSeparator;

	private float _heigthSeparator;

	private float buttom;

	private float widthLeftAndRightButtons;

	private float heigthLeftAndRightButtons;

	/// <summary>
	/// Width of the center rectangle, as computed in OnSetDefaultPosition. Every center panel
	/// divides it among its buttons.
	/// </summary>
	private float _widthCenter;

	private Vector2 _scrollPosition;

	private Vector2 _scrollPosition2;

	private bool toolTipExitBox;

	private bool toolTipBlockY;

	private bool toolTipSpeed;

	private bool toolTipAnimateCamera;

	private bool toolTipBtnSettings;

	private bool toolTipInfo;

	private bool toolTipLanguages;

	/// <summary>
	/// Hit rectangles used only by the tooltip test. GUILayout places the visible buttons by its
	/// own flow, so UpdateCenterZones uses the same width formulas as the panel functions to keep
	/// the two aligned.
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

	private ControllersScreenMode controllersMode;

	/// <summary>
	/// Toggled by the texture button and returned by GetStateTextureMode. While it is true, the
	/// button shows icoTextureoOff.
	/// </summary>
	private bool changeTexture;

	/// <summary>
	/// Whether the previous touch event held the jump or speed button. This lets a later event
	/// release it.
	/// </summary>
	private bool lastTouchJamp;

	private bool lastTouchBtnSpeed;

	private Texture2D _buttonTexture;

	private Texture2D _buttonInfoIcon;

	private Texture2D _icoCloudy;

	private Texture2D _icoRain;

	private Texture2D _icoSunny;

	private Texture2D _icoSnow;

	private Texture2D _iconSummer;

	private Texture2D _iconWinter;

	private float _localWidth;

	/// <summary>
	/// Layer and rectangle handed to Controllers.UpdateSpecialRectangles by UpdateToucheZone.
	/// </summary>
	public int touchLayer;

	public Rect touchRect;

	/// <summary>
	/// True for the OneTouch and MultiTouch modes. It decides whether layout changes re-register
	/// the touch area.
	/// </summary>
	private bool isTouchMode;

	/// <summary>
	/// Long-press tooltip state: a press starts the timer, and a press held longer than
	/// timeShowToolTipBeforePause seconds shows a tooltip.
	/// </summary>
	private bool isTouchToolTip;

	private float timeTocuhToolTip;

	public int timeShowToolTipBeforePause = 1;

	/// <summary>
	/// Alpha range and speed of the pulsing tint that OnGUI applies to the left button while
	/// isAnimation is true.
	/// </summary>
	public Color fromColor;

	public Color toColor;

	public bool isAnimation;

	public bool isColorRevers;

	public float speed = 1f;

	public float preLerpColor = 0.1f;

	/// <summary>
	/// Kept so SetCurrentIcons can reapply the speed icon after it swaps in new textures.
	/// </summary>
	private ArcCharacterMotor.MoveSpeed currentSpeedType;

	public Color wandesColor;

	private Color lastColor;

	/// <summary>
	/// Ensures GUI.color is captured once, before the first tinted draw, so it can be restored
	/// afterwards.
	/// </summary>
	private bool isFirstStoreGUI;

	public float xMin;

	public float xMax;

	public float yMin;

	public float yMax;

	public float xSpeed = 1f;

	public float preLerpXSpeed = 0.1f;

	public bool isXSpeedRevers;

	public float ySpeed = 1f;

	public float preLerpYSpeed = 0.1f;

	public bool isYSpeedRevers;

	/// <summary>
	/// Seven entries, one per language; false marks the chosen entry. Update indexes
	/// bufLanguageFlags and the language list at 0–6, so both must hold at least seven entries.
	/// </summary>
	private bool[] languageSelection = new bool[7];

	private bool[] personSelection = new bool[20];

	/// <summary>
	/// Extra width added to the flag strip beyond the flags and separators.
	/// </summary>
	private float flagsPanelExtraWidth = 20f;

	/// <summary>
	/// True while the center shows the three top-level buttons. When false, OnGUI draws the top
	/// function of bindDelegateCenterPanel instead.
	/// </summary>
	private bool centerPanel_MainPanelShow = true;

	/// <summary>
	/// True while the bar is collapsed to the left button alone. OnGUI then returns right after
	/// drawing that button.
	/// </summary>
	private bool singleLeftButton = true;

	/// <summary>
	/// Season and weather marks. In each array, false marks the selected entry and true every other
	/// entry.
	/// </summary>
	private bool[] seasonsSelection = new bool[2];

	private bool[] weatherSummerSelection = new bool[3];

	private bool[] weatherWinterSelection = new bool[3];

	/// <summary>
	/// Stack of center-panel draw functions. Entering a panel pushes one, the back button pops one,
	/// and OnGUI runs only the last.
	/// </summary>
	private BindDelegate bindDelegateCenterPanel;

	/// <summary>
	/// Second stack. OnGetMainMenu counts it, and level changes and the hide animation clear it.
	/// </summary>
	private BindDelegate bindDelegateOtherPanel;

	[HideInInspector]
	public Texture2D[] bufLanguageFlags;

	private Texture2D imgShadowLangLeft;

	private Texture2D imgShadowLangRight;

	private Rect rectShadowLangLeft;

	private Rect rectShadowLangRight;

	/// <summary>
	/// Pull offsets that the flag panel adds to or subtracts from floatFlagsPanel.x on each draw.
	/// FixedUpdate sets them from finger travel and caps them at 50.
	/// </summary>
	private float leftIndentLangBox;

	private float rightIndentLangBox;

	private float maxScrollPosition2;

	public GUIStyle styleBox;

	/// <summary>
	/// True when the flags are wider than the center, so the strip scrolls instead of stretching.
	/// </summary>
	private bool isAboveSizeCenter;

	private float sumLength;

	private float widthOneGroupElement;

	private int countFlag;

	/// <summary>
	/// Flag strip rectangle, relative to the center area. When scrolling, its x is kept within
	/// [−(width − _widthCenter + 50), 50], which allows 50 px of overscroll at each end.
	/// </summary>
	private Rect floatFlagsPanel;

	private Camera mc;

	private float test;

	public QualityPavilion qualityPavilion;

	/// <summary>
	/// Static index of the chosen quality: 0 low, 1 medium, 2 fine, 3 excellent. Being static, it
	/// is shared by every instance.
	/// </summary>
	public static int selectQualityIndex;

	private ToolTipLayer toolTipLayer;

	/// <summary>
	/// Hands the bar rectangle and the component's enabled flag to Controllers under touchLayer. It
	/// is called after every layout change, at the end of each slide and on enable or disable, so
	/// the registered area follows the visible bar.
	/// </summary>
	private void UpdateToucheZone()
	{
		touchRect = _mainPanelRect;
		Controllers.UpdateSpecialRectangles(touchLayer, enabled, touchRect);
	}

	/// <summary>
	/// Handles each touch in turn. The jump button stays held while a touch on it is Began, Moved
	/// or Stationary, and is released on Ended or Canceled. The speed button highlights while
	/// pressed and changes speed once, on release inside it. Any touch can also start the
	/// long-press tooltip timer.
	/// </summary>
	public void OnTouchElement(Touch[] touches)
	{
		for (int i = 0; i < touches.Length; i++)
		{
			Touch touch = touches[i];
			Vector2 position = touch.position;
			// Touch y counts up from the bottom, while GUI rectangles count down from the top. On
			// an 800 px screen, a touch at y = 50 becomes 750, which is on the bar.
			position.y = Screen.height - position.y;
			if (rectJump.Contains(position))
			{
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					SendSetJump(state: true);
					Backlight_rectJump(state: true);
					lastTouchJamp = true;
				}
				else
				{
					SendSetJump(state: false);
					Backlight_rectJump(state: false);
					lastTouchJamp = false;
				}
				// A touch on the jump button skips the speed and tooltip handling below.
				continue;
			}
			// A touch outside the jump button releases a jump still held from an earlier touch.
			if (lastTouchJamp)
			{
				SendSetJump(state: false);
				Backlight_rectJump(state: false);
				lastTouchJamp = false;
			}
			if (rectBtnSpeed.Contains(position))
			{
				if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
				{
					Backlight_rectBtnSpeed(state: true);
					lastTouchBtnSpeed = true;
				}
				else
				{
					OnInput_Speed();
					Backlight_rectBtnSpeed(state: false);
					lastTouchBtnSpeed = false;
				}
			}
			else if (lastTouchBtnSpeed)
			{
				Backlight_rectBtnSpeed(state: false);
				lastTouchBtnSpeed = false;
			}
			// Long press: Began records the time. A later event for a pressed touch either closes
			// the tooltip on Ended or Canceled, or shows it once the hold time is exceeded.
			bool end = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			if (touch.phase == TouchPhase.Began && !end)
			{
				isTouchToolTip = true;
				timeTocuhToolTip = Time.time;
			}
			else if (isTouchToolTip)
			{
				if (end || touch.phase == TouchPhase.Began)
				{
					isTouchToolTip = false;
					GUI_Tooltip.WaitForClose();
				}
				// Example: Began at t = 3.0 and Stationary at t = 4.1 gives 1.1 > 1, so the
				// tooltip opens once. Clearing isTouchToolTip stops it from being created again.
				if (Time.time - timeTocuhToolTip > timeShowToolTipBeforePause)
				{
					isTouchToolTip = false;
					ShowToolTipsFromInvertPosition(position);
				}
			}
			else if (end)
			{
				isTouchToolTip = false;
				GUI_Tooltip.WaitForClose();
			}
		}
	}

	/// <summary>
	/// Called when no fingers remain: clears the highlight and releases a held jump.
	/// </summary>
	public void OnNoTouches()
	{
		isBacklight = false;
		if (lastTouchJamp)
		{
			SendSetJump(state: false);
			Backlight_rectJump(state: false);
			lastTouchJamp = false;
		}
	}

	/// <summary>
	/// Re-registers the touch area so Controllers receives the new enabled value. This happens only
	/// in touch mode.
	/// </summary>
	private void OnEnable()
	{
		if (isTouchMode)
		{
			UpdateToucheZone();
		}
	}

	private void OnDisable()
	{
		if (isTouchMode)
		{
			UpdateToucheZone();
		}
	}

	/// <summary>
	/// Computes Controllers.stateMainMenu. When the bar is collapsed and both stacks are empty the
	/// result is false. Otherwise it is true if the top-level buttons are shown or either stack
	/// holds a function. For example, expanded with the top-level buttons hidden and both stacks
	/// empty gives false.
	/// </summary>
	public void OnGetMainMenu()
	{
		bool extraButtonExist = bindDelegateCenterPanel.GetCountFunctions() > 0 || bindDelegateOtherPanel.GetCountFunctions() > 0;
		if (singleLeftButton && !extraButtonExist)
		{
			Controllers.stateMainMenu = false;
			return;
		}
		extraButtonExist = centerPanel_MainPanelShow || extraButtonExist;
		Controllers.stateMainMenu = extraButtonExist;
	}

	/// <summary>
	/// Showing stops the other controllers, slides the bar up and stops the left-button pulse.
	/// Hiding resumes them, slides the bar down, closes the language panel and its float panel, and
	/// restarts the pulse.
	/// </summary>
	public void OnSetMainMenu(bool state)
	{
		if (state)
		{
			Controllers.StopControllers();
			StartAnimation(show: true);
			isAnimation = false;
			return;
		}
		Controllers.RunControllers();
		StartAnimation(show: false);
		isLanguagePanelShow = false;
		isAboveSizeCenter = false;
		SendSetLangFloatPanel(state: false);
		isAnimation = true;
	}

	/// <summary>
	/// Lays out every rectangle left to right: left, separator, jump, separator, speed, separator,
	/// center, separator, lock, separator, accelerometer, separator, right. Example: 1024×768
	/// screen, 64 px bar, 80 px buttons, 4 px separators. This gives y = 704, jump x = 84, speed x
	/// = 168, right x = 944, accelerometer x = 860, lock x = 776, center x = 252 and center width
	/// 776 − 4 − 252 = 520.
	/// </summary>
	public void OnSetDefaultPosition()
	{
		SetCurrentIcons();
		heigthLeftAndRightButtons = imagePanel.height;
		widthLeftAndRightButtons = icoLeftButton.width;
		_widthSeparator = icoSeparator.width;
		_heigthSeparator = icoSeparator.height;
		_icoJump = icoJump;
		if (bindDelegateCenterPanel.GetCountFunctions() > 0)
		{
			_rigthButtonTexture = icoRigthButtonBackSpace;
		}
		else
		{
			_rigthButtonTexture = icoRigthButtonExit;
		}
		rectAnimateCameraAnimation.width = icoBtnAnimateCameraON.width;
		rectAnimateCameraAnimation.height = icoBtnAnimateCameraON.height;
		_icoBtnAnimateCamera = (stateAnimateCamera ? icoBtnAnimateCameraOFF : icoBtnAnimateCameraON);
		_iconAccelerometer = (stateAccelerometer ? icoAccelerometerON : icoAccelerometerOFF);
		_icoMouseLock = (stateMouseLock ? icoMouseLock : icoMouseUnlock);
		_buttonInfoIcon = icoInfoOn;
		_buttonTexture = (changeTexture ? icoTextureoOff : icoTextureOn);
		int y = Screen.height - imagePanel.height;
		_rectSingleLeftButton = new Rect(0f, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		// When collapsed and not sliding, everything except the left button sits at Screen.height,
		// just below the visible area.
		if (singleLeftButton && !_showAnimation)
		{
			y = Screen.height;
		}
		rectJump = new Rect(_rectSingleLeftButton.x + _rectSingleLeftButton.width + _widthSeparator, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		rectBtnSpeed = new Rect(rectJump.x + rectJump.width + _widthSeparator, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		_rectRightButton = new Rect(Screen.width - widthLeftAndRightButtons, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		rectAccelerometer = new Rect(_rectRightButton.x - _rectRightButton.width - _widthSeparator, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		rectBtnLock = new Rect(rectAccelerometer.x - rectAccelerometer.width - _widthSeparator, y, widthLeftAndRightButtons, heigthLeftAndRightButtons);
		_widthCenter = rectBtnLock.x - _widthSeparator - (rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator);
		_centerMenuRectangle = new Rect(rectBtnSpeed.x + rectBtnSpeed.width + _widthSeparator, y, _widthCenter, heigthLeftAndRightButtons);
		_mainPanelRect = new Rect(0f, y, imagePanel.width, imagePanel.height);
		rsep1 = new Rect(_rectSingleLeftButton.x + _rectSingleLeftButton.width, y, _widthSeparator, _heigthSeparator);
		rsep2 = new Rect(rectJump.x + rectJump.width, y, _widthSeparator, _heigthSeparator);
		rsep3 = new Rect(rectBtnSpeed.x + rectBtnSpeed.width, y, _widthSeparator, _heigthSeparator);
		rsep4 = new Rect(rectBtnLock.x - _widthSeparator, y, _widthSeparator, _heigthSeparator);
		rsep5 = new Rect(rectBtnLock.x + rectBtnLock.width, y, _widthSeparator, _heigthSeparator);
		rsep6 = new Rect(rectAccelerometer.x + rectAccelerometer.width, y, _widthSeparator, _heigthSeparator);
		// A bar placed off screen gets no tooltip targets. A visible bar rebuilds the targets of
		// the current layer at the new y.
		if (y == Screen.height)
		{
			UpdateCenterZones(y, ToolTipLayer.none);
		}
		else
		{
			UpdateCenterZones(y, toolTipLayer);
		}
		if (isTouchMode)
		{
			UpdateToucheZone();
		}
	}

	/// <summary>
	/// Splits the center width into n equal buttons with n − 1 separators: width = (W − (n − 1)s) /
	/// n, and button k sits at x + k(s + width). With W = 520, s = 4 and n = 3, the width is 170.67
	/// and the buttons start at 252, 426.67 and 601.33. Summer and Winter share the sunny and
	/// cloudy rectangles.
	/// </summary>
	private void UpdateCenterZones(float totalY, ToolTipLayer argToolTipLayer)
	{
		toolTipLayer = argToolTipLayer;
		float value = 0f;
		switch (toolTipLayer)
		{
		case ToolTipLayer.Seasons:
			value = (_widthCenter - _widthSeparator) / 2f;
			rectBtnSummer = new Rect(_centerMenuRectangle);
			rectBtnSummer.y = totalY;
			rectBtnSummer.width = value;
			rectBtnWinter = new Rect(_centerMenuRectangle);
			rectBtnWinter.x += _widthSeparator + value;
			rectBtnWinter.y = totalY;
			rectBtnWinter.width = value;
			break;
		case ToolTipLayer.Winter:
			value = (_widthCenter - 2f * _widthSeparator) / 3f;
			rectBtnSunny = new Rect(_centerMenuRectangle);
			rectBtnSunny.y = totalY;
			rectBtnSunny.width = value;
			rectBtnCloudy = new Rect(_centerMenuRectangle);
			rectBtnCloudy.x += _widthSeparator + value;
			rectBtnCloudy.y = totalY;
			rectBtnCloudy.width = value;
			rectBtnSnow = new Rect(_centerMenuRectangle);
			rectBtnSnow.x += 2f * _widthSeparator + 2f * value;
			rectBtnSnow.y = totalY;
			rectBtnSnow.width = value;
			break;
		case ToolTipLayer.Summer:
			value = (_widthCenter - 2f * _widthSeparator) / 3f;
			rectBtnSunny = new Rect(_centerMenuRectangle);
			rectBtnSunny.y = totalY;
			rectBtnSunny.width = value;
			rectBtnCloudy = new Rect(_centerMenuRectangle);
			rectBtnCloudy.x += _widthSeparator + value;
			rectBtnCloudy.y = totalY;
			rectBtnCloudy.width = value;
			rectBtnRain = new Rect(_centerMenuRectangle);
			rectBtnRain.x += 2f * _widthSeparator + 2f * value;
			rectBtnRain.y = totalY;
			rectBtnRain.width = value;
			break;
		case ToolTipLayer.View:
			rectBtnViewLeft = new Rect(_centerMenuRectangle);
			rectBtnViewLeft.y = totalY;
			rectBtnViewLeft.width = icoViewLeft.width;
			rectBtnViewRight = new Rect(_centerMenuRectangle);
			// The right arrow sits flush with the right edge: left.x + leftW + (W − leftW −
			// rightW) = left.x + W − rightW.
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
		case ToolTipLayer.ToolTipLayer1:
			value = (_widthCenter - 2f * _widthSeparator) / 3f;
			rectBtnAnimateCamera = new Rect(_centerMenuRectangle);
			rectBtnAnimateCamera.y = totalY;
			rectBtnAnimateCamera.width = value;
			rectBtnSettings = new Rect(_centerMenuRectangle);
			rectBtnSettings.x += _widthSeparator + value;
			rectBtnSettings.y = totalY;
			rectBtnSettings.width = value;
			rectBtnLunguages = new Rect(_centerMenuRectangle);
			rectBtnLunguages.x += 2f * _widthSeparator + 2f * value;
			rectBtnLunguages.y = totalY;
			rectBtnLunguages.width = value;
			break;
		case ToolTipLayer.ToolTipLayer2:
			value = (_widthCenter - 3f * _widthSeparator) / 4f;
			rectBtnView = new Rect(_centerMenuRectangle);
			rectBtnView.y = totalY;
			rectBtnView.width = value;
			rectBtnSeasons = new Rect(_centerMenuRectangle);
			rectBtnSeasons.x += _widthSeparator + value;
			rectBtnSeasons.y = totalY;
			rectBtnSeasons.width = value;
			rectBtnTimeOfDay = new Rect(_centerMenuRectangle);
			rectBtnTimeOfDay.x += 2f * _widthSeparator + 2f * value;
			rectBtnTimeOfDay.y = totalY;
			rectBtnTimeOfDay.width = value;
			rectBtnTexture = new Rect(_centerMenuRectangle);
			rectBtnTexture.x += 3f * _widthSeparator + 3f * value;
			rectBtnTexture.y = totalY;
			rectBtnTexture.width = value;
			break;
		}
	}

	/// <summary>
	/// OnGUI reacts to clicks on the left and speed buttons only in MouseCursorAndKeyBoard mode. In
	/// touch modes those buttons are handled by OnTouchElement and FixedUpdate instead.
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

	public void OnChangeDataAssetLanguage(LangugesStrings.ShortData shortdata)
	{
		switch (shortdata.ID)
		{
		}
	}

	public void OnShowHideExitDialog(bool state)
	{
	}

	/// <summary>
	/// Swaps which camera renders. The animated camera object is activated and enabled together,
	/// and the first-person camera is disabled at the same time.
	/// </summary>
	public void OnSetAnimateCamera(bool state)
	{
		stateAnimateCamera = state;
		_icoBtnAnimateCamera = (stateAnimateCamera ? icoBtnAnimateCameraOFF : icoBtnAnimateCameraON);
		AnimateCamera.SetActive(stateAnimateCamera);
		AnimateCamera.camera.enabled = stateAnimateCamera;
		FPC_Camera.camera.enabled = !stateAnimateCamera;
	}

	public void OnSetAccelerometer(bool state)
	{
		stateAccelerometer = state;
		_iconAccelerometer = (stateAccelerometer ? icoAccelerometerON : icoAccelerometerOFF);
	}

	public void OnSetLockY(bool state)
	{
		stateMouseLock = state;
		_icoMouseLock = (stateMouseLock ? icoMouseLock : icoMouseUnlock);
	}

	public void OnSetJamp(bool state)
	{
		_icoJump = (state ? icoJumpSelection : icoJump);
	}

	/// <summary>
	/// Loads the textures if any speed icon is still missing, for example when this is called
	/// before Start. SetCurrentIcons calls back here only after assigning those textures, so the
	/// recursion stops after one level. If no band matches, no callback happens and the null icons
	/// are used.
	/// </summary>
	public void OnSetMoveSpeed(ArcCharacterMotor.MoveSpeed speedType)
	{
		currentSpeedType = speedType;
		if (icoCrouch == null || icoWalk == null || icoRun == null || icoFastRun == null)
		{
			SetCurrentIcons();
		}
		switch (speedType)
		{
		case ArcCharacterMotor.MoveSpeed.Down:
			_speedIcon = icoCrouch;
			break;
		case ArcCharacterMotor.MoveSpeed.Walk:
			_speedIcon = icoWalk;
			break;
		case ArcCharacterMotor.MoveSpeed.Run:
			_speedIcon = icoRun;
			break;
		case ArcCharacterMotor.MoveSpeed.RunFast:
			_speedIcon = icoFastRun;
			break;
		}
	}

	/// <summary>
	/// A true state shows icoInfoOff, and a false state shows icoInfoOn.
	/// </summary>
	public void OnSetHelpSpheres(bool state)
	{
		_buttonInfoIcon = (state ? icoInfoOff : icoInfoOn);
	}

	/// <summary>
	/// Ignored while a tooltip is open. If PlayerPrefs holds "OncePay" equal to "1", the exit
	/// dialog opens; otherwise the donate dialog does.
	/// </summary>
	private void SendShowMessageExitBox()
	{
		if (!GUI_Tooltip.IsShow())
		{
			if (PlayerPrefs.HasKey("OncePay") && PlayerPrefs.GetString("OncePay") == "1")
			{
				Controllers.ShowHideExitDialog(state: true);
			}
			else
			{
				Controllers.SetShowHideDonateDialog(state: true);
			}
		}
	}

	/// <summary>
	/// Every Send method below except SendSetJump does nothing while a tooltip is visible, so a
	/// press that raised a tooltip has no effect through these calls.
	/// </summary>
	private void SendShowAnimateCamera(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.SetAnimateCamera(state);
		}
	}

	private void SendSetAccelerometer(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.SetAccelerometer(state);
		}
	}

	private void SendSetMouseLock(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.SetLockY(state);
		}
	}

	/// <summary>
	/// Not gated by the tooltip, so a press and release of jump always reaches Controllers.
	/// </summary>
	private void SendSetJump(bool state)
	{
		Controllers.SetJamp(state);
	}

	private void SendSetMoveSpeed()
	{
		if (!GUI_Tooltip.IsShow())
		{
			ArcCharacterMotor.arcCharacterMotor.ChangeSpeedState();
		}
	}

	private void SendSetHelpSpheres(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.SetHelpSpheres(state);
		}
	}

	private void SendSetSnow(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.SetSnow(state);
		}
	}

	private void SendSetRain(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.SetRain(state);
		}
	}

	private void SendIsWinter(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.IsWinter(state);
		}
	}

	private void SendSetLangFloatPanel(bool state)
	{
		if (!GUI_Tooltip.IsShow())
		{
			Controllers.SetLangFloatPanel(state);
		}
	}

	/// <summary>
	/// Creates both stacks before Start, OnGUI or an external OnGetMainMenu call can use them.
	/// </summary>
	private void Awake()
	{
		bindDelegateCenterPanel = new BindDelegate();
		bindDelegateOtherPanel = new BindDelegate();
	}

	/// <summary>
	/// The order matters: textures first, because the sizes below are read from them. Then icons
	/// come from the state flags, selections are reset, sunny summer is applied, the flag buffer is
	/// sized, and OnSetDefaultPosition builds the final layout.
	/// </summary>
	private void Start()
	{
		SetCurrentIcons();
		SendSetHelpSpheres(state: true);
		heigthLeftAndRightButtons = imagePanel.height;
		widthLeftAndRightButtons = icoLeftButton.width;
		_widthSeparator = icoSeparator.width;
		_heigthSeparator = icoSeparator.height;
		_icoJump = icoJump;
		// Keeps the back texture if it was already chosen, and otherwise starts with exit.
		if (_rigthButtonTexture == icoRigthButtonBackSpace)
		{
			_rigthButtonTexture = icoRigthButtonBackSpace;
		}
		else if (_rigthButtonTexture == icoRigthButtonExit)
		{
			_rigthButtonTexture = icoRigthButtonExit;
		}
		else
		{
			_rigthButtonTexture = icoRigthButtonExit;
		}
		rectAnimateCameraAnimation.width = icoBtnAnimateCameraON.width;
		rectAnimateCameraAnimation.height = icoBtnAnimateCameraON.height;
		_icoBtnAnimateCamera = (stateAnimateCamera ? icoBtnAnimateCameraOFF : icoBtnAnimateCameraON);
		if (stateAnimateCamera)
		{
			SendShowAnimateCamera(stateAnimateCamera);
		}
		_iconAccelerometer = (stateAccelerometer ? icoAccelerometerON : icoAccelerometerOFF);
		_icoMouseLock = (stateMouseLock ? icoMouseLock : icoMouseUnlock);
		_buttonInfoIcon = icoInfoOn;
		_buttonTexture = (changeTexture ? icoTextureoOff : icoTextureOn);
		// The Unselected helpers set every entry to true; the entries set to false afterwards mark
		// the selected items.
		UnselectedAllPerson();
		personSelection[0] = false;
		UnselectedAllLanguages();
		languageSelection[0] = false;
		// The scene starts in the sunny summer preset, with summer weather index 0 marked.
		SunnySummerEnabled(0);
		// One slot per available language. Update fills the slots while the language panel is
		// shown.
		bufLanguageFlags = new Texture2D[LangugesStrings.langugesStrings.languages.Length];
		rectHorSlider = new Rect();
		OnSetDefaultPosition();
	}

	/// <summary>
	/// Draws the bar each GUI event: background, highlight and left button. When collapsed it stops
	/// there; otherwise it continues with the fixed buttons, the slider background, the separators
	/// and the center area. The lock, accelerometer and right buttons respond to GUI clicks in
	/// every mode; the left and speed buttons respond only in mouse mode.
	/// </summary>
	private void OnGUI()
	{
		GUI.DrawTexture(_mainPanelRect, imagePanel);
		if (isBacklight)
		{
			GUI.DrawTexture(_rectBacklight, imageBacklight);
		}
		// While isAnimation is true, the left button is drawn with the pulsing wandesColor, and
		// the stored colour is restored afterwards so later controls are not tinted.
		if (isAnimation)
		{
			if (!isFirstStoreGUI)
			{
				isFirstStoreGUI = true;
				lastColor = GUI.color;
			}
			GUI.color = wandesColor;
			if (GUI.Button(_rectSingleLeftButton, icoLeftButton, guiSkin.customStyles[4]) && controllersMode == ControllersScreenMode.MouseCursorAndKeyBoard)
			{
				Input_Wandes();
			}
			GUI.color = lastColor;
		}
		else if (GUI.Button(_rectSingleLeftButton, icoLeftButton, guiSkin.customStyles[4]) && controllersMode == ControllersScreenMode.MouseCursorAndKeyBoard)
		{
			Input_Wandes();
		}
		if (singleLeftButton && !_showAnimation)
		{
			return;
		}
		// Clicks on the jump button are not read here. Jump follows press and release in Update
		// and OnTouchElement, so it stays active while the button is held.
		GUI.Button(rectJump, _icoJump, guiSkin.button);
		if (GUI.Button(rectBtnSpeed, _speedIcon, guiSkin.button) && controllersMode == ControllersScreenMode.MouseCursorAndKeyBoard)
		{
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
		if (GUI.Button(_rectRightButton, _rigthButtonTexture, guiSkin.button))
		{
			Input_RightBtnRect();
		}
		// Tiles the slider background with end pieces and whole center pieces, trimming the
		// remainder evenly from both sides. Example: slider 440 px, ends 20 px each, center piece
		// 30 px. (440 − 40) / 30 gives 13 tiles with 10 px left over, so x moves by 5 and the
		// width shrinks to 430.
		if (isDrawBackGroundHorizSlider)
		{
			rectHorSlider.x = _centerMenuRectangle.x;
			rectHorSlider.y = _centerMenuRectangle.y;
			rectHorSlider.width = _centerMenuRectangle.width;
			rectHorSlider.height = _centerMenuRectangle.height;
			rectHorSlider.x += icoViewLeft.width;
			rectHorSlider.width = _widthCenter - (icoViewLeft.width + icoViewRight.width);
			int countCenterPieces = (int)Mathf.Abs((rectHorSlider.width - leftPieceOfTexture.width - rightPieceOfTexture.width) / centerPieceOfTexture.width);
			float toDelete = (rectHorSlider.width - leftPieceOfTexture.width - rightPieceOfTexture.width) % centerPieceOfTexture.width;
			rectHorSlider.x += toDelete / 2f;
			rectHorSlider.width -= toDelete;
			countPlaceOfTexture = countCenterPieces;
			// With 13 tiles, the time step is 12 / 13 / 2 ≈ 0.46 hours and the view step is 90 /
			// 13 / 2 ≈ 3.46 degrees. A tile count of 0 makes both steps infinite.
			scaleTimeOfDay = 12f / countPlaceOfTexture / 2f;
			scaleView = 90f / countPlaceOfTexture / 2f;
			// The net left padding is −|x − leftIndent|. The right padding is x − rightIndent,
			// with its sign flipped whenever the left one was flipped. For example, x = 300 with
			// indents 270 and 267 gives −30 and −33.
			guiSkin.horizontalSlider.padding.left = (int)(rectHorSlider.x - leftThumbHorizantalIndent);
			guiSkin.horizontalSlider.padding.right = (int)(rectHorSlider.x - rightThumbHorizantalIndent);
			if (guiSkin.horizontalSlider.padding.left > 0)
			{
				guiSkin.horizontalSlider.padding.left = (int)(leftThumbHorizantalIndent - rectHorSlider.x);
				guiSkin.horizontalSlider.padding.right = (int)(rightThumbHorizantalIndent - rectHorSlider.x);
			}
			GUILayout.BeginArea(rectHorSlider);
			GUILayout.BeginHorizontal();
			// The tiles are skipped on mouse events, so they never react to clicks, and presses in
			// this area go to the slider that the panel draws later.
			if (!Event.current.isMouse)
			{
				GUILayout.Button(leftPieceOfTexture, guiSkin.button, GUILayout.Width(leftPieceOfTexture.width), GUILayout.Height(leftPieceOfTexture.height));
				for (int i = 0; i < countPlaceOfTexture; i++)
				{
					GUILayout.Button(centerPieceOfTexture, guiSkin.button, GUILayout.Width(centerPieceOfTexture.width), GUILayout.Height(centerPieceOfTexture.height));
				}
				GUILayout.Button(rightPieceOfTexture, guiSkin.button, GUILayout.Width(rightPieceOfTexture.width), GUILayout.Height(rightPieceOfTexture.height));
			}
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		GUI.DrawTexture(rsep1, icoSeparator);
		GUI.DrawTexture(rsep2, icoSeparator);
		GUI.DrawTexture(rsep3, icoSeparator);
		GUI.DrawTexture(rsep4, icoSeparator);
		GUI.DrawTexture(rsep5, icoSeparator);
		GUI.DrawTexture(rsep6, icoSeparator);
		// Panel functions run inside this area, so their GUILayout positions are relative to
		// _centerMenuRectangle.
		GUILayout.BeginArea(_centerMenuRectangle);
		GUILayout.BeginHorizontal();
		if (centerPanel_MainPanelShow)
		{
			// Same split as the ToolTipLayer1 case of UpdateCenterZones, so the tooltip rectangles
			// line up with these three buttons.
			_localWidth = (_widthCenter - 2f * _widthSeparator) / 3f;
			if (GUILayout.Button(_icoBtnAnimateCamera, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
			{
				OnInput_AnimateCamera();
			}
			GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
			if (GUILayout.Button(icoSettings, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
			{
				OnInput_Settings();
			}
			GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
			if (GUILayout.Button(icoLanguages, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
			{
				OnInput_Lunguages();
			}
		}
		else
		{
			// Only the top stacked panel is drawn. Panels below it stay on the stack until the
			// back button pops back down to them.
			bindDelegateCenterPanel.TryRunOnlyLastFunction();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}

	/// <summary>
	/// Expects GUI coordinates with y counting down. It checks the fixed buttons first, then the
	/// center buttons of the current layer. The speed tooltip is aligned left, the lock,
	/// accelerometer and right-button tooltips right, and center tooltips centered. The left and
	/// jump buttons have no tooltip.
	/// </summary>
	private void ShowToolTipsFromInvertPosition(Vector2 position)
	{
		if (rectBtnSpeed.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", rectBtnSpeed, GUI_Tooltip.TypeToolTip.left);
		}
		else if (rectBtnLock.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", rectBtnLock, GUI_Tooltip.TypeToolTip.right);
		}
		else if (rectAccelerometer.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", rectAccelerometer, GUI_Tooltip.TypeToolTip.right);
		}
		else if (_rectRightButton.Contains(position))
		{
			GUI_Tooltip.CreateToolTip("8", _rectRightButton, GUI_Tooltip.TypeToolTip.right);
		}
		switch (toolTipLayer)
		{
		case ToolTipLayer.ToolTipLayer1:
			if (rectBtnAnimateCamera.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnAnimateCamera, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnSettings.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnSettings, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnLunguages.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnLunguages, GUI_Tooltip.TypeToolTip.center);
			}
			break;
		case ToolTipLayer.ToolTipLayer2:
			if (rectBtnView.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnView, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnSeasons.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnSeasons, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnTimeOfDay.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnTimeOfDay, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnTexture.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnTexture, GUI_Tooltip.TypeToolTip.center);
			}
			break;
		case ToolTipLayer.View:
			if (rectBtnViewLeft.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnViewLeft, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnViewRight.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnViewRight, GUI_Tooltip.TypeToolTip.center);
			}
			break;
		case ToolTipLayer.TimeOfDay:
			if (rectBtnTimeOfDayLeft.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnTimeOfDayLeft, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnTimeOfDayRight.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnTimeOfDayRight, GUI_Tooltip.TypeToolTip.center);
			}
			break;
		case ToolTipLayer.Seasons:
			if (rectBtnSummer.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnSummer, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnWinter.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnWinter, GUI_Tooltip.TypeToolTip.center);
			}
			break;
		case ToolTipLayer.Summer:
			if (rectBtnSunny.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnSunny, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnCloudy.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnCloudy, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnRain.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnRain, GUI_Tooltip.TypeToolTip.center);
			}
			break;
		case ToolTipLayer.Winter:
			if (rectBtnSunny.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnSunny, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnCloudy.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnCloudy, GUI_Tooltip.TypeToolTip.center);
			}
			else if (rectBtnSnow.Contains(position))
			{
				GUI_Tooltip.CreateToolTip("8", rectBtnSnow, GUI_Tooltip.TypeToolTip.center);
			}
			break;
		}
	}

	/// <summary>
	/// The left-button tint eases toward the current target alpha until it is within preLerpColor,
	/// then reverses. Lerp by speed × deltaTime approaches the target without reaching it, which is
	/// why a threshold is needed. With alpha 0.2 → 1 and preLerp 0.1, the tint rises until alpha ≥
	/// 0.9 and falls until alpha ≤ 0.3.
	/// </summary>
	private void Update()
	{
		if (isColorRevers)
		{
			if (wandesColor.a >= toColor.a - preLerpColor)
			{
				isColorRevers = false;
			}
			else
			{
				wandesColor = Color.Lerp(wandesColor, toColor, speed * Time.deltaTime);
			}
		}
		else if (wandesColor.a <= fromColor.a + preLerpColor)
		{
			isColorRevers = true;
		}
		else
		{
			wandesColor = Color.Lerp(wandesColor, fromColor, speed * Time.deltaTime);
		}
		if (isLanguagePanelShow)
		{
			for (int i = 0; i < 7; i++)
			{
				// A selected entry (false) shows ActiveCountryFlag, and every other entry shows
				// IconCountryFlag.
				bufLanguageFlags[i] = (languageSelection[i] ? LangugesStrings.langugesStrings.languages[i].IconCountryFlag : LangugesStrings.langugesStrings.languages[i].ActiveCountryFlag);
			}
		}
		switch (controllersMode)
		{
		case ControllersScreenMode.MouseCursorAndKeyBoard:
		{
			Vector3 mousePosition = Input.mousePosition;
			mousePosition.y = Screen.height - mousePosition.y;
			bool mouseButtonDown = Input.GetMouseButtonDown(0);
			bool mouseButtonUp = Input.GetMouseButtonUp(0);
			// A mouse press on jump starts the jump, and the next button-up anywhere ends it.
			if (mouseButtonDown && rectJump.Contains(mousePosition))
			{
				extraJamp = true;
				SendSetJump(state: true);
			}
			if (extraJamp && mouseButtonUp)
			{
				extraJamp = false;
				SendSetJump(state: false);
			}
			// Long-press tooltip for the mouse. Releasing the button closes it; holding past the
			// limit opens it at the cursor. Both checks can run in the same frame.
			if (mouseButtonDown && !mouseButtonUp)
			{
				isTouchToolTip = true;
				timeTocuhToolTip = Time.time;
			}
			else if (isTouchToolTip)
			{
				if (!Input.GetKey(KeyCode.Mouse0))
				{
					isTouchToolTip = false;
					GUI_Tooltip.WaitForClose();
				}
				if (Time.time - timeTocuhToolTip > timeShowToolTipBeforePause)
				{
					isTouchToolTip = false;
					ShowToolTipsFromInvertPosition(mousePosition);
				}
			}
			else if (mouseButtonUp)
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

	/// <summary>
	/// Slides every animated rectangle by the same amount each fixed step. Showing stops at
	/// Screen.height − bar height, and hiding stops at Screen.height and resets the menu to its
	/// collapsed first level. With a 768 px screen, a 64 px bar and 6.67 px per step, the show
	/// slide snaps to 704 after 10 steps.
	/// </summary>
	private void FixedUpdate()
	{
		if (_showAnimation)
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
			// Snapping every rectangle to the exact end y removes the overshoot left by the last
			// step.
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
				if (isTouchMode)
				{
					UpdateToucheZone();
				}
				_showAnimation = false;
			}
		}
		else if (_hideAnimation)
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
				SetGUIFirstLevel();
				if (isTouchMode)
				{
					UpdateToucheZone();
				}
				_hideAnimation = false;
			}
		}
		switch (controllersMode)
		{
		case ControllersScreenMode.MouseCursorAndKeyBoard:
			break;
		case ControllersScreenMode.OneTouch:
			break;
		case ControllersScreenMode.MultiTouch:
			if (isLanguagePanelShow)
			{
				// Hold delay on the flag strip: a still press counts _timeLangMoved down and then
				// restores the pressed highlight. Any movement cancels the delay through
				// SetFingerMovedAndDisableFocus.
				if (isTouchLangBegin && !isFingerMoved && isDelayTimeLangSelect)
				{
					if (_timeLangMoved > 0f)
					{
						_timeLangMoved -= Time.deltaTime;
					}
					else
					{
						isDelayTimeLangSelect = false;
						SetStateLanguageSelection(state: true);
					}
				}
				if (isInercionalPanelLanguageStart && isAboveSizeCenter)
				{
					// Eases the strip toward its target, at a rate proportional to the last finger
					// delta.
					floatFlagsPanel.x = Mathf.Lerp(floatFlagsPanel.x, endInercialLangPosition, Time.deltaTime * (Mathf.Abs(hScrollbarValue2 * inercionalPanelLanguageStart) / 6f));
				}
			}
			if (Input.touchCount > 0)
			{
				for (int i = 0; i < Input.touchCount; i++)
				{
					Touch touch = Input.GetTouch(i);
					Vector2 position = touch.position;
					position.y = Screen.height - position.y;
					// The left button reacts once per touch session. The latch clears only when
					// all fingers lift.
					if (touch.phase == TouchPhase.Began && _rectSingleLeftButton.Contains(position))
					{
						if (!beginTouchInputWandes)
						{
							beginTouchInputWandes = true;
							Input_Wandes();
						}
					}
					else if (isLanguagePanelShow && _centerMenuRectangle.Contains(position))
					{
						// A strip that fits inside the center does not scroll, so the pressed
						// highlight stays on.
						if (!isAboveSizeCenter)
						{
							SetStateLanguageSelection(state: true);
						}
						else
						{
							if (touch.phase == TouchPhase.Began)
							{
								startLangTouch = touch.position.x;
								SetFingerNotMovedAndEnableFocus();
								isTouchLangBegin = true;
							}
							else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
							{
								SetFingerMovedAndDisableFocus();
								TryBackMovedLanguagePanel();
								isTouchLangBegin = false;
							}
							else if (touch.phase == TouchPhase.Moved)
							{
								SetFingerMovedAndDisableFocus();
								inercionalPanelLanguageStart = touch.deltaPosition.x;
								// Target clamp: the range is [−(width − W + 50), 50]. With a strip
								// width of 700 and W = 520, the minimum is −230. From x = −100, a
								// finger delta of 8 targets −80.
								endInercialLangPosition = floatFlagsPanel.x + hScrollbarValue1 * inercionalPanelLanguageStart / 4f;
								if (endInercialLangPosition > 50f)
								{
									endInercialLangPosition = 50f;
								}
								float toEndPosition = -(floatFlagsPanel.width - _widthCenter + 50f);
								if (endInercialLangPosition < toEndPosition)
								{
									endInercialLangPosition = toEndPosition;
								}
								isInercionalPanelLanguageStart = Mathf.Abs(inercionalPanelLanguageStart) > 0f;
							}
							else if (touch.phase == TouchPhase.Stationary)
							{
								isFingerMoved = false;
							}
							// The pull offset grows with finger travel from the start point and is
							// capped at 50 px.
							if (floatFlagsPanel.x <= 0f && leftIndentLangBox > 0f)
							{
								leftIndentLangBox = touch.position.x - startLangTouch;
								if (leftIndentLangBox > 50f)
								{
									leftIndentLangBox = 50f;
								}
							}
							else if (floatFlagsPanel.x > 0f && rightIndentLangBox > 0f)
							{
								rightIndentLangBox = Mathf.Abs(startLangTouch - touch.position.x);
								if (rightIndentLangBox > 50f)
								{
									rightIndentLangBox = 50f;
								}
							}
						}
					}
				}
			}
			else
			{
				// With no fingers down, a drag on the strip is finished as if it had ended, and
				// the strip snaps back within range.
				beginTouchInputWandes = false;
				if (isLanguagePanelShow && isTouchLangBegin && isAboveSizeCenter)
				{
					SetFingerMovedAndDisableFocus();
					TryBackMovedLanguagePanel();
					isTouchLangBegin = false;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Starts the hold delay and removes the pressed highlight until the delay runs out.
	/// </summary>
	private void SetFingerNotMovedAndEnableFocus()
	{
		_timeLangMoved = timeLangMoved;
		isFingerMoved = false;
		SetStateLanguageSelection(state: false);
		isDelayTimeLangSelect = true;
	}

	private void SetFingerMovedAndDisableFocus()
	{
		isFingerMoved = true;
		SetStateLanguageSelection(state: false);
		isDelayTimeLangSelect = false;
	}

	/// <summary>
	/// After release, a strip dragged past its left limit eases back to 0, and one dragged past its
	/// right limit eases to −(width − W). Unlike during the drag, no 50 px overscroll is allowed.
	/// The rate uses a delta of 1, that is deltaTime × 10 / 6, which is 0.033 per step at 0.02 s.
	/// </summary>
	private void TryBackMovedLanguagePanel()
	{
		SetFingerMovedAndDisableFocus();
		if (floatFlagsPanel.x > 0f)
		{
			endInercialLangPosition = 0f;
			inercionalPanelLanguageStart = 1f;
			isInercionalPanelLanguageStart = true;
			return;
		}
		float toEndPosition = -(floatFlagsPanel.width - _widthCenter);
		if (floatFlagsPanel.x < toEndPosition)
		{
			endInercialLangPosition = toEndPosition;
			inercionalPanelLanguageStart = 1f;
			isInercionalPanelLanguageStart = true;
		}
	}

	/// <summary>
	/// Collapsed state: both stacks are emptied, only the left button is drawn, and there are no
	/// tooltip targets.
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
	/// Expanded state with the three top-level buttons and the exit texture on the right button.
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
	/// Pushes a panel, hides the top-level buttons and switches the right button to back, so the
	/// next press pops this panel.
	/// </summary>
	private void AddNewGUIFunctionInCenterPanel(AttachFunctionHandler function)
	{
		singleLeftButton = false;
		centerPanel_MainPanelShow = false;
		SetBackSpaceTexture();
		bindDelegateCenterPanel.TryAddFunction(function);
	}

	/// <summary>
	/// Pops the top panel. If the stack becomes empty while expanded, the three top-level buttons
	/// and the exit texture return. Otherwise the tooltip rectangles are rebuilt for whichever
	/// settings, weather or seasons panel is now on top, and any other top panel leaves
	/// toolTipLayer unchanged.
	/// </summary>
	private void DeleteLastGUIFunctionFromCenterPanel()
	{
		isDrawBackGroundHorizSlider = false;
		bindDelegateCenterPanel.TryRemoveLastFunction();
		int countFunctions = bindDelegateCenterPanel.GetCountFunctions();
		if (countFunctions == 0 && !singleLeftButton && !centerPanel_MainPanelShow)
		{
			SetExitTexture();
			singleLeftButton = false;
			centerPanel_MainPanelShow = true;
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.ToolTipLayer1);
		}
		else if (bindDelegateCenterPanel.IsLastFunctionExist(VersionMenu2_ShowSettingsPanel))
		{
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.ToolTipLayer2);
		}
		else if (bindDelegateCenterPanel.IsLastFunctionExist(ShowWeatherSammerPanel))
		{
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.Summer);
		}
		else if (bindDelegateCenterPanel.IsLastFunctionExist(ShowWeatherWinterPanel))
		{
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.Winter);
		}
		else if (bindDelegateCenterPanel.IsLastFunctionExist(VersionMenu2_ShowSeasonsPanel))
		{
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.Seasons);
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
	/// Ignored while a slide is running. Showing first sets the second level and places the bar at
	/// the bottom edge, with tooltip rectangles built for the final y. Hiding clears the second
	/// stack, restores the exit texture and removes the tooltip targets before sliding down.
	/// </summary>
	private void StartAnimation(bool show)
	{
		if (_showAnimation || _hideAnimation)
		{
			return;
		}
		if (show)
		{
			SetGUISecondLevel();
			int y = Screen.height;
			_centerMenuRectangle.y = y;
			_mainPanelRect.y = y;
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.ToolTipLayer1);
			_showAnimation = true;
			return;
		}
		bindDelegateOtherPanel.RemoveAllFunction();
		SetExitTexture();
		UpdateCenterZones(Screen.height, ToolTipLayer.none);
		_hideAnimation = true;
	}

	/// <summary>
	/// Passes singleLeftButton as the requested state: collapsed asks to open, and expanded asks to
	/// close.
	/// </summary>
	private void Input_Wandes()
	{
		Controllers.SetMainMenu(singleLeftButton);
	}

	/// <summary>
	/// Ignored while a tooltip is open. It closes an open language panel first, then either pops a
	/// panel or starts the exit flow, depending on the current right-button texture.
	/// </summary>
	private void Input_RightBtnRect()
	{
		if (!GUI_Tooltip.IsShow())
		{
			if (isLanguagePanelShow)
			{
				isLanguagePanelShow = false;
				isAboveSizeCenter = false;
				SendSetLangFloatPanel(state: false);
			}
			if (_rigthButtonTexture.Equals(icoRigthButtonBackSpace))
			{
				DeleteLastGUIFunctionFromCenterPanel();
			}
			else if (_rigthButtonTexture.Equals(icoRigthButtonExit))
			{
				SendShowMessageExitBox();
				SendSetHelpSpheres(state: false);
			}
		}
	}

	private void OnInput_AnimateCamera()
	{
		SendShowAnimateCamera(!stateAnimateCamera);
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
	/// Opens the flag panel. The tooltip layer is set to none, so center presses raise no tooltip
	/// while the flags are shown.
	/// </summary>
	private void OnInput_Lunguages()
	{
		if (!GUI_Tooltip.IsShow())
		{
			isLanguagePanelShow = true;
			SetToolTipLayer(ToolTipLayer.none);
			AddNewGUIFunctionInCenterPanel(ShowPersonizeAndLanguagesPanel);
		}
	}

	/// <summary>
	/// icoInfoOn is shown while the spheres are off (see OnSetHelpSpheres), so pressing it then
	/// requests them on.
	/// </summary>
	private void OnInput_Info()
	{
		SendSetHelpSpheres(_buttonInfoIcon == icoInfoOn);
	}

	private void OnInput_Settings()
	{
		if (!GUI_Tooltip.IsShow())
		{
			AddNewGUIFunctionInCenterPanel(VersionMenu2_ShowSettingsPanel);
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.ToolTipLayer2);
		}
	}

	private void OnInput_Speed()
	{
		SendSetMoveSpeed();
	}

	/// <summary>
	/// Captures the camera whose field of view the panel edits. If it is null, ShowViewPanel tries
	/// again.
	/// </summary>
	private void OnInput_View()
	{
		if (!GUI_Tooltip.IsShow())
		{
			mc = Camera.current;
			AddNewGUIFunctionInCenterPanel(ShowViewPanel);
			isDrawBackGroundHorizSlider = true;
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.View);
		}
	}

	private void OnInputSeasons()
	{
		if (!GUI_Tooltip.IsShow())
		{
			SetGUIThirdLevel(VersionMenu2_ShowSeasonsPanel);
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.Seasons);
		}
	}

	private void OnInputTimeOfDay()
	{
		if (!GUI_Tooltip.IsShow())
		{
			sun = sun.GetComponent<Sun>();
			isDrawBackGroundHorizSlider = true;
			SetGUIThirdLevel(ShowTimeOfDayPanel);
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.TimeOfDay);
		}
	}

	public bool GetStateTextureMode()
	{
		return changeTexture;
	}

	/// <summary>
	/// Toggles the texture mode, swaps materials, and turns shadows off for the alternate texture
	/// mode or back on for the default.
	/// </summary>
	private void OnInputTexture()
	{
		if (!GUI_Tooltip.IsShow())
		{
			changeTexture = !changeTexture;
			_buttonTexture = (changeTexture ? icoTextureoOff : icoTextureOn);
			GUI_ChangeMaterial.SetDefaultOrNewMaterial(changeTexture);
			if (changeTexture)
			{
				qualityPavilion.DisableShadowsWithTexture();
			}
			else
			{
				qualityPavilion.EnableShadowsWithTexture();
			}
		}
	}

	private void OnInputQuality()
	{
		if (!GUI_Tooltip.IsShow())
		{
			SetGUIThirdLevel(ShowQualityPanel);
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.View);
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
	/// Marks every language as not chosen (true). The caller then sets one entry to false.
	/// </summary>
	private void UnselectedAllLanguages()
	{
		for (int i = 0; i < 7; i++)
		{
			languageSelection[i] = true;
		}
	}

	private void UnselectedAllPerson()
	{
		for (int i = 0; i < 20; i++)
		{
			personSelection[i] = true;
		}
	}

	/// <summary>
	/// Sizes the flag strip every draw. If the flags plus separators exceed the center width, the
	/// strip scrolls at natural size; otherwise the flags stretch to fill it. Example: seven 64 px
	/// flags with 4 px separators need 472 ≤ 520, so each becomes (520 − 24) / 7 ≈ 70.86 px. Seven
	/// 96 px flags need 696 &gt; 520, so the strip scrolls.
	/// </summary>
	private void ShowPersonizeAndLanguagesPanel()
	{
		countFlag = bufLanguageFlags.Length;
		float onceWidth = bufLanguageFlags[0].width + _widthSeparator;
		float needPanelWidth = countFlag * bufLanguageFlags[0].width + (countFlag - 1) * _widthSeparator;
		if (needPanelWidth > _widthCenter)
		{
			widthOneGroupElement = onceWidth;
			sumLength = needPanelWidth;
			if (!isAboveSizeCenter)
			{
				// The float-panel message is sent only when the mode changes, not on every draw.
				SendSetLangFloatPanel(state: true);
			}
			isAboveSizeCenter = true;
			floatFlagsPanel.x += leftIndentLangBox;
			floatFlagsPanel.x -= rightIndentLangBox;
		}
		else
		{
			widthOneGroupElement = (_widthCenter - (countFlag - 1) * _widthSeparator) / countFlag;
			sumLength = countFlag * widthOneGroupElement - _widthSeparator;
			if (isAboveSizeCenter)
			{
				SendSetLangFloatPanel(state: false);
			}
			isAboveSizeCenter = false;
			floatFlagsPanel.x = 0f;
		}
		floatFlagsPanel.width = sumLength + flagsPanelExtraWidth;
		floatFlagsPanel.height = heigthLeftAndRightButtons;
		GUILayout.BeginArea(floatFlagsPanel);
		GUILayout.BeginHorizontal();
		for (int i = 0; i < countFlag; i++)
		{
			if (GUILayout.Button(bufLanguageFlags[i], guiSkin.button, GUILayout.Width(widthOneGroupElement), GUILayout.Height(heigthLeftAndRightButtons)))
			{
				// Applies the tapped language, marks it as the only selection, and shows its
				// active flag at once, before Update refreshes the buffer.
				LangugesStrings.StaticSetLanguage(LangugesStrings.langugesStrings.languages[i].LanguageName);
				UnselectedAllLanguages();
				languageSelection[i] = false;
				bufLanguageFlags[i] = LangugesStrings.langugesStrings.languages[i].ActiveCountryFlag;
			}
			if (i != countFlag - 1)
			{
				GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(heigthLeftAndRightButtons));
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
		// Edge shadows appear only on a side where flags are hidden. The x clamp keeps the strip
		// within 50 px of overscroll at each end.
		if (isAboveSizeCenter)
		{
			hideLeft = floatFlagsPanel.x >= 0f;
			hideRight = floatFlagsPanel.x < -(floatFlagsPanel.width - _widthCenter);
			if (!hideLeft)
			{
				rectShadowLangLeft.width = imgShadowLangLeft.width;
				rectShadowLangLeft.height = imgShadowLangLeft.height;
				GUI.DrawTexture(rectShadowLangLeft, imgShadowLangLeft);
			}
			if (!hideRight)
			{
				rectShadowLangRight.x = _widthCenter - imgShadowLangRight.width;
				rectShadowLangRight.width = imgShadowLangRight.width;
				rectShadowLangRight.height = imgShadowLangRight.height;
				GUI.DrawTexture(rectShadowLangRight, imgShadowLangRight);
			}
			if (floatFlagsPanel.x > 50f)
			{
				floatFlagsPanel.x = 50f;
			}
			float toEndPosition = -(floatFlagsPanel.width - _widthCenter + 50f);
			if (floatFlagsPanel.x < toEndPosition)
			{
				floatFlagsPanel.x = toEndPosition;
			}
		}
		else
		{
			hideLeft = true;
			hideRight = true;
		}
	}

	/// <summary>
	/// Four buttons using the same split as ToolTipLayer2: view, seasons, time of day and texture
	/// toggle.
	/// </summary>
	private void VersionMenu2_ShowSettingsPanel()
	{
		_localWidth = (_widthCenter - 3f * _widthSeparator) / 4f;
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
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
	}

	/// <summary>
	/// Field of view is kept within 10–100 degrees by both the arrow buttons and the slider. The
	/// arrows step by scaleView. With no current camera, nothing is drawn.
	/// </summary>
	private void ShowViewPanel()
	{
		if (mc == null)
		{
			mc = Camera.current;
			if (mc == null)
			{
				return;
			}
		}
		if (GUILayout.Button(icoViewLeft, guiSkin.button, GUILayout.Width(icoViewLeft.width), GUILayout.Height(icoViewLeft.height)) && !GUI_Tooltip.IsShow())
		{
			float value = mc.fieldOfView - scaleView;
			if (value <= 10f)
			{
				mc.fieldOfView = 10f;
			}
			else
			{
				mc.fieldOfView = value;
			}
		}
		// Same width as the untrimmed slider background, so the slider spans the tiled area.
		mc.fieldOfView = GUILayout.HorizontalSlider(mc.fieldOfView, 10f, 100f, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(_widthCenter - (icoViewLeft.width + icoViewRight.width)), GUILayout.Height(centerPieceOfTexture.height));
		if (GUILayout.Button(icoViewRight, guiSkin.button, GUILayout.Width(icoViewRight.width), GUILayout.Height(icoViewRight.height)) && !GUI_Tooltip.IsShow())
		{
			float value = mc.fieldOfView + scaleView;
			if (value >= 100f)
			{
				mc.fieldOfView = 100f;
			}
			else
			{
				mc.fieldOfView = value;
			}
		}
	}

	private void UnselectedAllSeasons()
	{
		for (int i = 0; i < 2; i++)
		{
			seasonsSelection[i] = true;
		}
	}

	/// <summary>
	/// Two half-width buttons. Choosing a season pushes that season's weather panel and builds its
	/// tooltip targets.
	/// </summary>
	private void VersionMenu2_ShowSeasonsPanel()
	{
		_localWidth = (_widthCenter - _widthSeparator) / 2f;
		if (GUILayout.Button(iconSummer, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			switch (Version)
			{
			case EnumMainMenu.menu2:
				seasonsSelection[0] = false;
				seasonsSelection[1] = true;
				break;
			case EnumMainMenu.menuBeta:
				SunnySummerEnabled(0);
				break;
			}
			SetGUIThirdLevel(ShowWeatherSammerPanel);
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.Summer);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button(iconWinter, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			switch (Version)
			{
			case EnumMainMenu.menu2:
				seasonsSelection[1] = false;
				seasonsSelection[0] = true;
				break;
			case EnumMainMenu.menuBeta:
				SunnyWinterEnabled(0);
				break;
			}
			SetGUIThirdLevel(ShowWeatherWinterPanel);
			UpdateCenterZones(Screen.height - imagePanel.height, ToolTipLayer.Winter);
		}
	}

	private void UnselectedAllWeatherSummer()
	{
		for (int i = 0; i < 3; i++)
		{
			weatherSummerSelection[i] = true;
		}
	}

	/// <summary>
	/// Three weather buttons: index 0 sunny, 1 cloudy, 2 rain. A button shows its selected icon
	/// only when its index and summer are both marked (false). Sunny and cloudy enable shadows, and
	/// rain disables them.
	/// </summary>
	private void ShowWeatherSammerPanel()
	{
		_localWidth = (_widthCenter - 2f * _widthSeparator) / 3f;
		_icoSunny = ((!weatherSummerSelection[0] && !seasonsSelection[0]) ? icoSunnySelected : icoSunny);
		if (GUILayout.Button(_icoSunny, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			SunnySummerEnabled(0);
			qualityPavilion.EnableShadow();
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		_icoCloudy = ((!weatherSummerSelection[1] && !seasonsSelection[0]) ? icoCloudySelected : icoCloudy);
		if (GUILayout.Button(_icoCloudy, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			qualityPavilion.EnableShadow();
			CloudySummerEnabled(1);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		_icoRain = ((!weatherSummerSelection[2] && !seasonsSelection[0]) ? icoRainSelected : icoRain);
		if (GUILayout.Button(_icoRain, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			qualityPavilion.DisableShadow();
			CloudyAndRainEnabled(2);
		}
	}

	private void UnselectedAllWeatherWinter()
	{
		for (int i = 0; i < 3; i++)
		{
			weatherWinterSelection[i] = true;
		}
	}

	/// <summary>
	/// Winter counterpart of the summer panel, with snow in slot 2. The highlight requires winter
	/// to be the marked season.
	/// </summary>
	private void ShowWeatherWinterPanel()
	{
		_localWidth = (_widthCenter - 2f * _widthSeparator) / 3f;
		_icoSunny = ((!weatherWinterSelection[0] && !seasonsSelection[1]) ? icoSunnySelected : icoSunny);
		if (GUILayout.Button(_icoSunny, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			qualityPavilion.EnableShadow();
			SunnyWinterEnabled(0);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		_icoCloudy = ((!weatherWinterSelection[1] && !seasonsSelection[1]) ? icoCloudySelected : icoCloudy);
		if (GUILayout.Button(_icoCloudy, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			qualityPavilion.EnableShadow();
			CloudyWinterEnabled(1);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		_icoSnow = ((!weatherWinterSelection[2] && !seasonsSelection[1]) ? icoSnowSelected : icoSnow);
		if (GUILayout.Button(_icoSnow, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)) && !GUI_Tooltip.IsShow())
		{
			qualityPavilion.DisableShadow();
			CloudyAndSnowEnabled(2);
		}
	}

	/// <summary>
	/// The hour is kept between BeginMorningHour and EndEveningHour and moves by scaleTimeOfDay per
	/// arrow press. A negative slider width is made positive when the arrows are wider than the
	/// center.
	/// </summary>
	private void ShowTimeOfDayPanel()
	{
		if (GUILayout.Button(icoTimeOfDayLeft, guiSkin.button, GUILayout.Width(icoTimeOfDayLeft.width), GUILayout.Height(icoTimeOfDayLeft.height)) && !GUI_Tooltip.IsShow())
		{
			float val = sun.hour - scaleTimeOfDay;
			if (val <= sun.BeginMorningHour)
			{
				sun.hour = sun.BeginMorningHour;
			}
			else
			{
				sun.hour = val;
			}
		}
		float sliderWidth = _widthCenter - (icoTimeOfDayLeft.width + icoTimeOfDayRight.width);
		if (sliderWidth < 0f)
		{
			sliderWidth *= -1f;
		}
		sun.hour = GUILayout.HorizontalSlider(sun.hour, sun.BeginMorningHour, sun.EndEveningHour, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(sliderWidth), GUILayout.Height(centerPieceOfTexture.height));
		if (GUILayout.Button(icoTimeOfDayRight, guiSkin.button, GUILayout.Width(icoTimeOfDayRight.width), GUILayout.Height(icoTimeOfDayRight.height)) && !GUI_Tooltip.IsShow())
		{
			float val = sun.hour + scaleTimeOfDay;
			if (val >= sun.EndEveningHour)
			{
				sun.hour = sun.EndEveningHour;
			}
			else
			{
				sun.hour = val;
			}
		}
	}

	/// <summary>
	/// The chosen index shows the active icon. Any manual choice turns off automatic quality before
	/// setting the level.
	/// </summary>
	private void ShowQualityPanel()
	{
		_localWidth = (_widthCenter - 3f * _widthSeparator) / 4f;
		if (GUILayout.Button((selectQualityIndex != 0) ? icoQualityLow : icoQualityLowActive, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			selectQualityIndex = 0;
			qualityPavilion.DisableAutomaticQuality();
			qualityPavilion.SetQuality(QualityPavilion.Quality.Low);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button((selectQualityIndex != 1) ? icoQualityMedium : icoQualityMediumActive, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			selectQualityIndex = 1;
			qualityPavilion.DisableAutomaticQuality();
			qualityPavilion.SetQuality(QualityPavilion.Quality.Medium);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button((selectQualityIndex != 2) ? icoQualityFine : icoQualityFineActive, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			selectQualityIndex = 2;
			qualityPavilion.DisableAutomaticQuality();
			qualityPavilion.SetQuality(QualityPavilion.Quality.Fine);
		}
		GUILayout.Box(icoSeparator, styleSeparator, GUILayout.Width(_widthSeparator), GUILayout.Height(_heigthSeparator));
		if (GUILayout.Button((selectQualityIndex != 3) ? icoQualityExelent : icoQualityExelentActive, guiSkin.button, GUILayout.Width(_localWidth), GUILayout.Height(heigthLeftAndRightButtons)))
		{
			selectQualityIndex = 3;
			qualityPavilion.DisableAutomaticQuality();
			qualityPavilion.SetQuality(QualityPavilion.Quality.Exelent);
		}
	}

	private void SetSunIntensity(float intensity)
	{
		sun.GetComponent<Light>().intensity = intensity;
	}

	/// <summary>
	/// Sets every light on objects tagged "BackSunny". The tag must exist in the project's tag
	/// list, or the lookup throws.
	/// </summary>
	private void SetBackIntensity(float intensity)
	{
		string _backName = "BackSunny";
		GameObject[] backs = GameObject.FindGameObjectsWithTag(_backName);
		foreach (GameObject back in backs)
		{
			back.GetComponent<Light>().intensity = intensity;
		}
	}

	private void SetFlare(bool state)
	{
		if (state)
		{
			sun.GetComponent<Light>().flare = sunnyFlare;
		}
		else
		{
			sun.GetComponent<Light>().flare = null;
		}
	}

	private void SetShadows(bool state)
	{
	}

	/// <summary>
	/// Weather preset. Sun and back-light intensity, skybox, terrain and material modes, fog, flare
	/// and the rain, snow and winter messages are set together. All selection arrays are then reset
	/// so exactly one season and one weather index are marked. The Send calls are skipped while a
	/// tooltip is open, but the lighting, skybox and fog set here are not.
	/// </summary>
	private void SunnySummerEnabled(int numberWeather)
	{
		SetSunIntensity(sunnyIntensity);
		SetBackIntensity(sunnyBackIntensity);
		RenderSettings.skybox = sunnySkyBox;
		SetShadows(state: true);
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Suny);
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Suny);
		RenderSettings.fog = true;
		RenderSettings.fogDensity = sunnyFogDensity;
		SendSetSnow(state: false);
		SendSetRain(state: false);
		SetFlare(state: true);
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		UnselectedAllSeasons();
		seasonsSelection[0] = false;
		weatherSummerSelection[numberWeather] = false;
		SendIsWinter(state: false);
	}

	/// <summary>
	/// Same as sunny summer, but terrains and materials switch to snow mode and the winter season
	/// is marked.
	/// </summary>
	private void SunnyWinterEnabled(int numberWeather)
	{
		SetSunIntensity(sunnyIntensity);
		SetBackIntensity(sunnyBackIntensity);
		RenderSettings.skybox = sunnySkyBox;
		SetShadows(state: true);
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Snow);
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Snow);
		RenderSettings.fog = true;
		RenderSettings.fogDensity = sunnyFogDensity;
		SendSetSnow(state: false);
		SendSetRain(state: false);
		SetFlare(state: true);
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		UnselectedAllSeasons();
		seasonsSelection[1] = false;
		weatherWinterSelection[numberWeather] = false;
		SendIsWinter(state: true);
	}

	/// <summary>
	/// Cloudy keeps the sunny fog density. Only the rain and snow presets use cloudyFogDensity.
	/// </summary>
	private void CloudySummerEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(state: false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Cloudy);
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Cloudy);
		RenderSettings.fog = true;
		RenderSettings.fogDensity = sunnyFogDensity;
		SetFlare(state: false);
		SendSetSnow(state: false);
		SendSetRain(state: false);
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		UnselectedAllSeasons();
		seasonsSelection[0] = false;
		weatherSummerSelection[numberWeather] = false;
		SendIsWinter(state: false);
	}

	private void CloudyWinterEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(state: false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Snow);
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Snow);
		SendSetSnow(state: false);
		SendSetRain(state: false);
		SetFlare(state: false);
		RenderSettings.fog = true;
		RenderSettings.fogDensity = sunnyFogDensity;
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		UnselectedAllSeasons();
		seasonsSelection[1] = false;
		weatherWinterSelection[numberWeather] = false;
		SendIsWinter(state: true);
	}

	/// <summary>
	/// The summer cloudy look, plus denser fog and the rain message.
	/// </summary>
	private void CloudyAndRainEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(state: false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Cloudy);
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Cloudy);
		RenderSettings.fog = true;
		RenderSettings.fogDensity = cloudyFogDensity;
		SetFlare(state: false);
		SendSetSnow(state: false);
		SendSetRain(state: true);
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		UnselectedAllSeasons();
		seasonsSelection[0] = false;
		weatherSummerSelection[numberWeather] = false;
		SendIsWinter(state: false);
	}

	/// <summary>
	/// The winter cloudy look, plus denser fog and the snow message.
	/// </summary>
	private void CloudyAndSnowEnabled(int numberWeather)
	{
		SetSunIntensity(cloudyIntensity);
		SetBackIntensity(cloudyBackIntensity);
		SetShadows(state: false);
		RenderSettings.skybox = cloudySkyBox;
		TerrainWeather.SetAllTerrainsComponentWeather(WeatherMode.Snow);
		MaterialWeather.SetAllMaterialComponentWeather(WeatherMode.Snow);
		RenderSettings.fog = true;
		RenderSettings.fogDensity = cloudyFogDensity;
		SetFlare(state: false);
		SendSetSnow(state: true);
		SendSetRain(state: false);
		UnselectedAllWeatherSummer();
		UnselectedAllWeatherWinter();
		UnselectedAllSeasons();
		seasonsSelection[1] = false;
		weatherWinterSelection[numberWeather] = false;
		SendIsWinter(state: true);
	}

	private void DisbleFog()
	{
		RenderSettings.fog = false;
	}

	/// <summary>
	/// Changes only the layer; unlike UpdateCenterZones, it rebuilds no rectangles.
	/// </summary>
	private void SetToolTipLayer(ToolTipLayer argToolTipLayer)
	{
		toolTipLayer = argToolTipLayer;
	}

	/// <summary>
	/// A single shared highlight, so the last call decides both which rectangle is lit and whether
	/// anything is lit.
	/// </summary>
	private void Backlight(bool state, Rect rectBacklight)
	{
		_rectBacklight = rectBacklight;
		isBacklight = state;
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
	/// Takes the first band that contains Screen.width and stops. It also changes the shared
	/// GUISkin's button pressed background and slider thumb, which affects every control drawn with
	/// this skin. If no band matches, nothing is assigned.
	/// </summary>
	private void SetCurrentIcons()
	{
		foreach (MainMenuResolution mainMenuResolutionForeach in mainMenuResolution)
		{
			if (Screen.width >= mainMenuResolutionForeach.minHorizontalLenght && Screen.width <= mainMenuResolutionForeach.maxHorizontalLenght)
			{
				imagePanel = mainMenuResolutionForeach.icons.imagePanel;
				icoLeftButton = mainMenuResolutionForeach.icons.icoLeftButton;
				icoSeparator = mainMenuResolutionForeach.icons.icoSeparator;
				icoBtnAnimateCameraON = mainMenuResolutionForeach.icons.icoBtnAnimateCameraON;
				icoBtnAnimateCameraOFF = mainMenuResolutionForeach.icons.icoBtnAnimateCameraOFF;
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
				icoQualityExelent = mainMenuResolutionForeach.icons.icoQualityExelent;
				icoQualityFine = mainMenuResolutionForeach.icons.icoQualityFine;
				icoQualityLow = mainMenuResolutionForeach.icons.icoQualityLow;
				icoQualityMedium = mainMenuResolutionForeach.icons.icoQualityMedium;
				icoQualityExelentActive = mainMenuResolutionForeach.icons.icoQualityExelentActive;
				icoQualityFineActive = mainMenuResolutionForeach.icons.icoQualityFineActive;
				icoQualityLowActive = mainMenuResolutionForeach.icons.icoQualityLowActive;
				icoQualityMediumActive = mainMenuResolutionForeach.icons.icoQualityMediumActive;
				icoLanguages = mainMenuResolutionForeach.icons.icoLanguages;
				icoTextureOn = mainMenuResolutionForeach.icons.icoTextureOn;
				icoTextureoOff = mainMenuResolutionForeach.icons.icoTextureoOff;
				icoInfoOn = mainMenuResolutionForeach.icons.icoInfoOn;
				icoInfoOff = mainMenuResolutionForeach.icons.icoInfoOff;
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
				guiSkin.button.active.background = imageBacklight;
				tempActive = imageBacklight;
				guiSkin.horizontalSliderThumb.active.background = mainMenuResolutionForeach.icons.icoBallActive;
				guiSkin.horizontalSliderThumb.normal.background = mainMenuResolutionForeach.icons.icoBall;
				guiSkin.horizontalSliderThumb.fixedWidth = mainMenuResolutionForeach.icons.icoBall.width;
				guiSkin.horizontalSliderThumb.fixedHeight = mainMenuResolutionForeach.icons.icoBall.height;
				OnSetMoveSpeed(currentSpeedType);
				leftThumbHorizantalIndent = mainMenuResolutionForeach.leftThumbHorizantalIndent;
				rightThumbHorizantalIndent = mainMenuResolutionForeach.rightThumbHorizantalIndent;
				break;
			}
		}
	}

	/// <summary>
	/// With state false, buttons drawn with guiSkin.button show no pressed background. tempActive
	/// keeps the texture that state true restores, and is taken from the skin if it was never set.
	/// </summary>
	private void SetStateLanguageSelection(bool state)
	{
		if (tempActive == null)
		{
			tempActive = guiSkin.button.active.background;
		}
		guiSkin.button.active.background = (state ? tempActive : null);
	}
}
