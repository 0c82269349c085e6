/*
 * Shows a centered quit-confirmation dialog in immediate-mode GUI, where a horizontal slider
 * between two indicator buttons picks the answer: value 0 means yes and 1 means no. Update watches
 * the slider. When it reaches an end, Update highlights that side, locks input through
 * isWaitForSomeThing and starts a coroutine. On yes the coroutine quits the application after
 * secondsDelayYes; on no it hides the dialog through Controllers after secondsDelayNo and restores
 * default styles. Language data fills the four labels with text, or with textures for languageName
 * "Ch" or "Ko". The dialog stays disabled unless Screen.width is within the configured range, and
 * in touch mode its rectangle is re-registered with Controllers whenever enabled changes.
 */
using UnityEngine;
using System.Collections;

public class GUI_MessageQuit : MonoBehaviour 
{
	/* Конфигурация диалога */
	//Get rect donation button
	public Rect rectDonateBtn = new Rect(0, 0, 120, 40);
	
	/// <summary>
	/// When true, OnShowHideExitDialog shows the donation label whatever the stored "OncePay"
	/// preference holds.
	/// </summary>
	public bool isShowDefaultDonation;					//Show or finger btn donation
	/// <summary>
	/// Together with maxHorizontalLenght this forms an inclusive Screen.width range; outside it,
	/// OnSetDefaultPosition, OnShowHideExitDialog and Start all disable the dialog.
	/// </summary>
	public float minHorizontalLenght;					//Minimum screen res against which the menu
	public float maxHorizontalLenght;					//Maximum screen res of the menu for which 
	public GUISkin guiskin;
	public GUIStyle exitBoxHorslider;					//Open the horizontal box dialog
	public GUIStyle exitBoxHorsliderThumb;				//The container of the movable element HorizontalSlider
	public GUIStyle exitBoxButtons;						//Dialog Selection Button
	public Texture2D imgDialog;							//Background
	public Texture2D imgLine_small;						//Tools where the scroller
	public Texture2D indicator;							//Dialog indicator
	public Texture2D indicatorSelected;					//Dialog Indicator Selected
	
	public Texture2D icoBallActive;						//Scrolling means active
	public Texture2D icoBall;							//The scroll-means
	public float addCenterX;							//XOffset
	public float addCenterY;							//YOffset

	
	/* Скорость смены окон и времени таймер принятия решения */
	public float secondsDelayYes;						//Default answer, is after a specific number of seconds if you did not make a choice
	/// <summary>
	/// Seconds WaitForCloseExitBox waits after a no before hiding the dialog.
	/// </summary>
	public float secondsDelayNo;						//Pick up the camera in a split second
    
	public GUIElementWrapper exitQuestionLabel;			//Attach Text 
	public GUIElementWrapper yesLabel;					//Attach Yes
	public GUIElementWrapper noLabel;					//Attach No
	public GUIElementWrapper donation;					//Attach Donation
	
    
 	/// <summary>
 	/// Set by OnSelectYes and OnSelectNo. While it is true, Update does nothing, OnGUI pins the
 	/// slider to lastFieldExitScrolling and further selections are ignored. Only
 	/// WaitForCloseExitBox clears it, so after a yes it stays set until the application quits.
 	/// </summary>
 	private bool isWaitForSomeThing;					//Marker busy execution coroutine functions are Update ()
	/// <summary>
	/// 0 selects yes, 1 selects no, and ResetAllElements puts it at 0.5 in the middle.
	/// </summary>
	private float fieldExitScrolling;					//Current position HorziontalSlider
	private float lastFieldExitScrolling;				//Last position of the sliders
    
	/// <summary>
	/// Offsets from the dialog's top-left corner. For example, a dialog at (100, 50) with this set
	/// to (10, 20) places the left indicator at (110, 70).
	/// </summary>
	public Vector2 rectIndicatorL;						//The relative position of the left indicator
	public Vector2 rectIndicatorR;						//Relative position of the right indicator
	public Vector2 rectHorizontalSlider;				//HorizontalSlider Relative position of
    
	private Rect rectBoxShowMessageBoxQuit;				//Absolute dialog position

    private Rect _rectIndicatorL;						// absolute position indicator
    private Rect _rectIndicatorR;						//Absolute position of the right indicator
    private Rect _rectHorizontalSlider;					//Absolute HorziontalSlider position
    private Texture2D localicoIndicatorL;
    private Texture2D localicoIndicatorR;
    
    public int touchLayer;
    public Rect touchRect;
    private bool isTouchMode = false;
    
    /// <summary>
    /// Passes the dialog rectangle and the current enabled state to Controllers, so the touch layer
    /// follows visibility; call it after every change of enabled.
    /// </summary>
    void UpdateToucheZone()
    {
		touchRect = rectBoxShowMessageBoxQuit;
		Controllers.UpdateSpecialRectangles(touchLayer, enabled, touchRect);
    }
    
    /// <summary>
    /// Flips the mouse y into GUI coordinates, whose origin is top-left; for example, with
    /// Screen.height 480 a mouse y of 100 becomes 380. The wrappers get this point along with the
    /// touches.
    /// </summary>
    public void OnTouchElement(Touch[] touches)
    {
        Vector2 guipos = Input.mousePosition;
    	guipos.y = Screen.height - guipos.y;

    	yesLabel.TouchUpdate(touches, guipos);
    	noLabel.TouchUpdate(touches, guipos);
        donation.TouchUpdate(touches,guipos);
    } 
    

    /// <summary>
    /// Recomputes the centered dialog rectangle exactly as OnSetDefaultPosition does and anchors
    /// the wrapper to it; for example, an 800-pixel-wide screen and a 400-pixel image give x = 200.
    /// </summary>
    void SetAllignPosition(GUIElementWrapper _GUIElementWrapper)
    {
    	//Center horizontal
    	float x = (Screen.width - imgDialog.width)/2f;
    	//Align to center vertical
    	float y = (Screen.height - imgDialog.height)/2f;
    	int width = imgDialog.width;
    	int height = imgDialog.height;
		rectBoxShowMessageBoxQuit = new Rect(x, y, width, height);
    	_GUIElementWrapper.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
    }
    
    /// <summary>
    /// Switches the wrapper to text drawing with the language's text, margin and font, rebuilds it,
    /// then re-anchors it to the dialog.
    /// </summary>
    void UpdateDataText(GUIElementWrapper _GUIElementWrapper, LangugesStrings.ShortData shortData)
	{
        _GUIElementWrapper.text = shortData.text;
        _GUIElementWrapper.margine = shortData.position;
		_GUIElementWrapper.enumMode = GUIElementWrapper.EnumMode.DrawText;
        _GUIElementWrapper.SetFont(shortData.font);
        
        _GUIElementWrapper.UpdateIconsOrText();        

    	SetAllignPosition(_GUIElementWrapper);
    }
    
    /// <summary>
    /// stateActive chooses the active or the normal texture. The margin keeps the language position
    /// but takes its size from the icon, so the drawn area always matches the texture.
    /// </summary>
    void UpdateDataTexture(GUIElementWrapper _GUIElementWrapper, LangugesStrings.ShortData shortData, bool stateActive)
	{
        if(stateActive)
        {
        _GUIElementWrapper.texture2dActive = shortData.icon;
		}
		else
		{
		_GUIElementWrapper.texture2d = shortData.icon;
		}
        _GUIElementWrapper.margine = shortData.position;
        _GUIElementWrapper.margine.width = shortData.icon.width;
        _GUIElementWrapper.margine.height = shortData.icon.height;
		_GUIElementWrapper.enumMode = GUIElementWrapper.EnumMode.DrawTexture;
		_GUIElementWrapper.UpdateIconsOrText();        

    	SetAllignPosition(_GUIElementWrapper);
		
    }
	
    /// <summary>
    /// If the screen is out of range, disables the dialog and stops before any layout. Otherwise it
    /// re-enables only when the last OnShowHideExitDialog call asked to show, then centers the
    /// dialog, anchors the labels, places the indicators and slider, and sizes the slider styles.
    /// </summary>
    public void OnSetDefaultPosition()
    {
	    //1. Verify errors
	    bool isCorrectRes = Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght;
        if(!isCorrectRes)
        {
            enabled = false;
            if(isTouchMode)
                UpdateToucheZone();
            return;
        }
        else if (lastEnable)
        {
            enabled = true;
        }
	    //2 Align dialog
	    //Center horizontal
    	float x = (Screen.width - imgDialog.width)/2f;
    	//Align to center vertical
    	float y = (Screen.height - imgDialog.height)/2f;
    	int width = imgDialog.width;
    	int height = imgDialog.height;
		rectBoxShowMessageBoxQuit = new Rect(x, y, width, height);
		
    	exitQuestionLabel.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
    	yesLabel.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
    	noLabel.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
      	donation.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
		//3 Align all elements
		//Left indicator
		x = rectBoxShowMessageBoxQuit.x;
		y = rectBoxShowMessageBoxQuit.y;
	    // The indicators and the slider track are offset from the dialog corner and sized by their
	    // own textures.
	    _rectIndicatorL = new Rect(x + rectIndicatorL.x, y + rectIndicatorL.y, indicator.width, indicator.height);
	
	    //position align
	    _rectHorizontalSlider = new Rect (x + rectHorizontalSlider.x, y + rectHorizontalSlider.y, imgLine_small.width, imgLine_small.height);
	
	    //Right indicator
	    _rectIndicatorR = new Rect(x + rectIndicatorR.x, y + rectIndicatorR.y, indicator.width, indicator.height);
		
		//Update custom skin
		exitBoxHorslider.normal.background = imgLine_small;
		exitBoxHorslider.fixedWidth = imgLine_small.width;
		exitBoxHorslider.fixedHeight = imgLine_small.height;
		
		exitBoxHorsliderThumb.normal.background = icoBall;
		exitBoxHorsliderThumb.active.background = icoBallActive;
		exitBoxHorsliderThumb.fixedWidth = icoBall.width;
		exitBoxHorsliderThumb.fixedHeight = icoBall.height;

        if(isTouchMode)
            UpdateToucheZone();
    }

    /// <summary>
    /// Touch modes turn on touch-zone registration and turn off the mouse-and-keyboard click
    /// polling in Update; None behaves like mouse mode.
    /// </summary>
    public void OnChangeInput(ControllersScreenMode controllersMode)
    {
		//Change data draw elements for different screen 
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
	/// Records the requested state in lastEnable so a later OnSetDefaultPosition can restore
	/// visibility after a resolution change. The donation flag is recomputed on every call.
	/// </summary>
	public void OnShowHideExitDialog(bool state)
	{
		isShowDanation = PlayerPrefs.HasKey("OncePay") && PlayerPrefs.GetString("OncePay") == "1";
		if(isShowDefaultDonation)
		{
			isShowDanation = true;
		}
		
		lastEnable = state;
		
		//Disable if unsuitable screen resolution
		bool isCorrectRes = Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght;
		
		if(!isCorrectRes)
		{
			enabled = false;
            if(isTouchMode)
                UpdateToucheZone();
			return;
		}
		
		enabled = state;
        if(isTouchMode)
            UpdateToucheZone();
	}
        
    /// <summary>
    /// For "Ch" or "Ko" the ID may match a label's normal or active texture ID; for other languages
    /// only the text ID is checked. The first matching label wins, and IDs that match nothing are
    /// ignored.
    /// </summary>
    public void OnChangeDataAssetLanguageIdNameIcon(LangugesStrings.ShortData shortData)
	{
		string id = shortData.ID;
		if(shortData.languageName == "Ch" ||
		shortData.languageName == "Ko")
		{
			if(id == exitQuestionLabel.IDLanguageDB)
			{
				UpdateDataTexture(exitQuestionLabel, shortData, false);
			}
			else if(id == exitQuestionLabel.IDLanguageDBtextureActive)
			{
				UpdateDataTexture(exitQuestionLabel, shortData, true);
			}
			else if(id == yesLabel.IDLanguageDB)
			{
				UpdateDataTexture(yesLabel, shortData, false);
			}
			else if(id == yesLabel.IDLanguageDBtextureActive)
			{
				UpdateDataTexture(yesLabel, shortData, true);
			}
			else if(id == noLabel.IDLanguageDB)
			{
				UpdateDataTexture(noLabel, shortData, false);
			}
			else if(id == noLabel.IDLanguageDBtextureActive)
			{
				UpdateDataTexture(noLabel, shortData, true);
			}
			else if(id == donation.IDLanguageDB)
			{
				UpdateDataTexture(donation, shortData, false);
			}
			else if(id == donation.IDLanguageDBtextureActive)
			{
				UpdateDataTexture(donation, shortData, true);
			}
		}
		else if(id == exitQuestionLabel.IDLanguageDB)
		{
			UpdateDataText(exitQuestionLabel, shortData);
		}
		else if(id == yesLabel.IDLanguageDB)
		{
			UpdateDataText(yesLabel, shortData);
		}
		else if(id == noLabel.IDLanguageDB)
		{
			UpdateDataText(noLabel, shortData);
		}
		else if(id == donation.IDLanguageDB)
		{
			UpdateDataText(donation, shortData);
		}
	}
    
    void SendHideMessageExitBox()
    {
		Controllers.ShowHideExitDialog(false);
    }
    
    
    private struct MSGdialog
    {
    	public bool state;
        public AttachFunctionHandler functionDeleteObjectYes;
        public AttachFunctionHandler functionDeleteObjectNo;
    }
        
    //Enable and disable dialog
	void OnEnable()
	{
		// Each time the component is enabled, rebinds the click handlers, re-lays out the dialog
		// and moves the slider back to the middle.
		Start();
	}
    
	void OnDisable()
	{
        // Runs on disable whatever the input mode, so Controllers sees the zone with enabled
        // false.
        UpdateToucheZone();
	}
    
	void Start() 
	{
    	// Pressing a label only moves the slider to an end; Update then turns that into the actual
    	// selection on the next frame.
    	yesLabel.function = new AttachFunctionHandler(SelectYes);
    	noLabel.function = new AttachFunctionHandler(SelectNo);
        donation.function = new AttachFunctionHandler(SelectDonation); 
    	
		OnSetDefaultPosition();

		ResetAllElements();
		//Need check disable if screen res is wrong
		enabled = Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght;
        
        if(isTouchMode)
            UpdateToucheZone();
	}

	public void Update()
	{
        	// While a selection is pending, the slider and clicks are not processed.
        	if(isWaitForSomeThing)
        		return;

        	// Exact comparisons work because SelectYes and SelectNo write exactly 0 and 1, and the
        	// GUI slider clamps to its 0..1 range. isReset makes the default styles reapply only
        	// once after the slider leaves an end.
        	if(fieldExitScrolling == 0.0f)
        	{
        		isReset = false;
			OnSelectYes();
        	}
        	else if(fieldExitScrolling == 1.0f)
        	{
        		isReset = false;
			OnSelectNo();
        	}
            else if(isReset == false)
            {
                isReset = true;
                OnResetAllElements();
            }
		// In touch mode clicks arrive through OnTouchElement instead.
		if(!isTouchMode)
		{
			yesLabel.ClickUpdateMouseAndKeyBoard();
			noLabel.ClickUpdateMouseAndKeyBoard();
			donation.ClickUpdateMouseAndKeyBoard();
		}



	}
	private bool isReset;

	/// <summary>
	/// Draws in a fixed order: background, question, left indicator, yes label, slider, no label,
	/// right indicator, then the optional donation label.
	/// </summary>
	public void OnGUI()
	{
		if(isWaitForSomeThing)
		{
			fieldExitScrolling = lastFieldExitScrolling;
		}
		GUI.DrawTexture(rectBoxShowMessageBoxQuit, imgDialog);   
    	exitQuestionLabel.OnGUI(); 
    	
    	// Uses guiskin.customStyles[2], so the skin needs at least three custom styles.
    	if(GUI.Button(_rectIndicatorL, localicoIndicatorL, guiskin.customStyles[2]))
		{
			OnSelectYes();

		}
    	yesLabel.OnGUI();
		
    	
    	// The slider returns the value after this GUI event; Update reads it on the next frame.
    	fieldExitScrolling = GUI.HorizontalSlider (_rectHorizontalSlider, fieldExitScrolling, 0, 1, exitBoxHorslider, exitBoxHorsliderThumb);
	
	    noLabel.OnGUI();
    	
		if(GUI.Button(_rectIndicatorR, localicoIndicatorR, guiskin.customStyles[2]))
		{
			OnSelectNo();
		}
        
        if(isShowDanation)
        {
    		donation.OnGUI();
        }        	
    	
	}
	
		public DonateButton donateButton;

    /// <summary>
    /// Static, so the last requested visibility is shared by every instance.
    /// </summary>
    private static bool lastEnable = false;	
    /// <summary>
    /// Static, so every instance reads the same flag set by OnShowHideExitDialog.
    /// </summary>
    public static bool isShowDanation;
        
	//Method of pressing the left indicator
	void SelectYes()
	{
		fieldExitScrolling = 0f;
	}

	
	//Move the slider back to the middle
	void ResetAllElements()
	{
		fieldExitScrolling = 0.5f;
	}
		
	//Method of pressing the right indicator
	void SelectNo()
	{
		fieldExitScrolling = 1f;
	}
	
	void SelectDonation()
	{
		donateButton.OpenDonate();
	}
    
 	//Reset all elements to the original position
	void OnResetAllElements()
	{
        localicoIndicatorL = indicator;

        
        localicoIndicatorR = indicator;
        
        exitQuestionLabel.SetDefaultStyle();
        
        yesLabel.SetDefaultStyle();
        
        noLabel.SetDefaultStyle();
        
        donation.SetDefaultStyle();
	}



	/// <summary>
	/// Started by name from OnSelectYes; nothing resets state afterwards because the application
	/// quits.
	/// </summary>
	IEnumerator WaitForExitTime()
	{
		yield return new WaitForSeconds(secondsDelayYes);
		Application.Quit();
	}
		
	/// <summary>
	/// Clears isWaitForSomeThing last, so input stays locked until the dialog has been hidden and
	/// its styles restored.
	/// </summary>
	IEnumerator WaitForCloseExitBox()
	{
		yield return new WaitForSeconds(secondsDelayNo);
		SendHideMessageExitBox();
		OnResetAllElements();

		isWaitForSomeThing = false;
	}
    
    
     	//Show coroutine and Update functions
    public bool resultMessage;
    
	/// <summary>
	/// Highlights the left indicator, the question, the yes label and the donation label, and
	/// stores the slider value so OnGUI keeps it pinned. resultMessage records true for yes.
	/// </summary>
	void OnSelectYes()
	{
        if(isWaitForSomeThing)
        {
            return;
        }
        localicoIndicatorL = indicatorSelected;
        
        localicoIndicatorR = indicator;
        
        exitQuestionLabel.SetActiveStyle();
        
        yesLabel.SetActiveStyle();
        
        donation.SetActiveStyle();
        
        noLabel.SetDefaultStyle();

		isWaitForSomeThing = true;
		//Last position slider store
		lastFieldExitScrolling = fieldExitScrolling;
        	
        //Feed time and exit the game
        StartCoroutine("WaitForExitTime");
        
        resultMessage = true;
	}
	
	/// <summary>
	/// Mirrors OnSelectYes for the no side and records false.
	/// </summary>
	void OnSelectNo()
	{
        if(isWaitForSomeThing)
        {
            return;
        }
        localicoIndicatorL = indicator;
            
        localicoIndicatorR = indicatorSelected;
    
        exitQuestionLabel.SetDefaultStyle();
        
        yesLabel.SetDefaultStyle();
        	
        donation.SetDefaultStyle();
        
        noLabel.SetActiveStyle();
        
        isWaitForSomeThing = true;
		//Last position slider store
		lastFieldExitScrolling = fieldExitScrolling;
        
        //Close the dialog after a delay
        StartCoroutine("WaitForCloseExitBox");
        
        resultMessage = false;
	}
}
