/*
 * Runs the same centred slider dialog with the same layout, language and touch handling, but each
 * choice leads on to the exit dialog rather than to an attached callback.
 * OnSetShowHideDonateDialog shows or hides it and records the state in a static flag. A yes choice
 * waits, asks Controllers to hide it, opens the donate action through donateButton, then asks for
 * the exit dialog one second later. A no choice waits, hides it and asks for the exit dialog at
 * once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Donate dialog
/// </summary>
public class GUI_MessageDonate : MonoBehaviour
{
	public float deltaXslider=0,deltaYSlider=0f;
	/// <summary>
	/// Static and public, so other code can read whether the donate dialog was last asked to show
	/// without holding a reference.
	/// </summary>
	public static bool isShow=false;
	// LandScape min and max display dialog
	public float minHorizontalLenght;
	public float maxHorizontalLenght;
	//elements in dialog
	public GUISkin guiskin;
	public GUIStyle exitBoxHorslider,exitBoxHorsliderThumb,exitBoxButtons;
	public Texture2D imgDialog;
	public Texture2D imgLine_small,indicator,indicatorSelected,icoBallActive,icoBall;
	// inner dialog offset
	public float addCenterX = 0f;
	public float addCenterY = 0f;
	// delay messasge box
	public float secondsDelayYes;
	public float secondsDelayNo;
	
	public GUIElementWrapper exitQuestionLabel,yesLabel,noLabel;
	public Vector2 rectIndicatorL,rectIndicatorR,rectHorizontalSlider;
	
	private Rect rectBoxShowMessageBoxQuit,_rectIndicatorL,_rectIndicatorR,_rectHorizontalSlider;
	
	//data
	private float fieldExitScrolling,lastFieldExitScrolling;
	//private changing states
	private Texture2D localicoIndicatorL,localicoIndicatorR;
	//delay for next Message box
	private bool isWaitForSomeThing,isReset;
	
	//touch for phones
	public int touchLayer;
	public Rect touchRect;
	private bool isTouchMode=false;
	/// <summary>
	/// Static and shared by every instance of this class; it keeps the last show request for
	/// OnSetDefaultPosition.
	/// </summary>
	private static bool lastEnable;
	public DonateButton donateButton;
	//result
	public bool resultMessage;
	
	struct MSGdialog
	{
		public bool state;
		public AttachFunctionHandler functionDeleteObjectYes;
		public AttachFunctionHandler functionDeleteObjectNo;
	}
	
	#region Touch_Input_For_Controllers
	private void UpdateToucheZone()
	{
		// The touch zone is always the whole dialog rectangle, reported together with the current
		// enabled flag.
		touchRect=rectBoxShowMessageBoxQuit;

		Controllers.UpdateSpecialRectangles(touchLayer,enabled,touchRect);
	}
	//TouchInp
	public void OnTouchElement(Touch[] touches)
	{
		// Flips y into GUI space: on a 720-high screen a mouse y of 700 becomes 20.
		Vector2 inputPos=Input.mousePosition;
		inputPos.y=Screen.height-inputPos.y;
		
		yesLabel.TouchUpdate(touches,inputPos);
		noLabel.TouchUpdate(touches,inputPos);
	}
	#endregion Touch_Input_For_Controllers
	
	#region Localisation
	private void SetAllignPosition(GUIElementWrapper _GUIElementWrapper)
	{
		// Recomputes the centred rectangle: an 800x600 screen with a 400x200 image gives (200,
		// 200, 400, 200).
		float x = (Screen.width - imgDialog.width) / 2f;
		float y = (Screen.height - imgDialog.height) / 2f;
		
		int width  = imgDialog.width;
		int height = imgDialog.height;
		
		rectBoxShowMessageBoxQuit = new Rect (x,y,width, height);
		_GUIElementWrapper.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
	}
	private void UpdateDataText(GUIElementWrapper _GUIElementWrapper,LangugesStrings.ShortData shortData)
	{
		_GUIElementWrapper.text=shortData.text;
		_GUIElementWrapper.margine=shortData.position;
		_GUIElementWrapper.enumMode=GUIElementWrapper.EnumMode.DrawText;
		_GUIElementWrapper.SetFont(shortData.font);
		_GUIElementWrapper.UpdateIconsOrText();
		//allign
		SetAllignPosition(_GUIElementWrapper);
	}
	
	private void UpdateDataTexture(GUIElementWrapper _GUIElementWrapper,LangugesStrings.ShortData shortData,bool stateActive)
	{
		// The icon fills the active or the normal texture, and the margin takes the icon's width
		// and height.
		if(stateActive)
		{
			_GUIElementWrapper.texture2dActive=shortData.icon;
		}else
		{
			_GUIElementWrapper.texture2d=shortData.icon;
		}
		_GUIElementWrapper.margine=shortData.position;
		_GUIElementWrapper.margine.width=shortData.icon.width;
		_GUIElementWrapper.margine.height=shortData.icon.height;
		_GUIElementWrapper.enumMode=GUIElementWrapper.EnumMode.DrawTexture;
		_GUIElementWrapper.UpdateIconsOrText();
		//allign
		SetAllignPosition(_GUIElementWrapper);
	}
	#endregion Localisation
	
	#region Position
	public void OnSetDefaultPosition ()
	{
		// Outside the width range the dialog is disabled and the layout keeps its previous
		// rectangles.
		bool isScreenCorrect= Screen.width>=minHorizontalLenght && Screen.width<=maxHorizontalLenght;
		
		if(!isScreenCorrect)
		{
			this.enabled=false;
			
			if(isTouchMode)
			{
				UpdateToucheZone(); 
			}
			return;
		}
		// Shows the dialog again only if the last request was to show it.
		if(lastEnable){this.enabled=true;}
		//default rectangle
		float x = (Screen.width - imgDialog.width) / 2f;
		float y = (Screen.height - imgDialog.height) / 2f;
		int width  = imgDialog.width;
		int height = imgDialog.height;
		rectBoxShowMessageBoxQuit = new Rect (x,y,width, height);
		
		//localisation
		exitQuestionLabel.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
		yesLabel.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
		noLabel.SetTextForParentRectangle(rectBoxShowMessageBoxQuit);
		//inner rect
		x=rectBoxShowMessageBoxQuit.x;
		// The inner indicators and slider are placed relative to this top-left corner.
		y=rectBoxShowMessageBoxQuit.y;
		//1
		_rectIndicatorL=new Rect (x+rectIndicatorL.x,y+rectIndicatorL.y, indicator.width, indicator.height);
		//2
		_rectHorizontalSlider=new Rect (x+rectHorizontalSlider.x,y+rectHorizontalSlider.y, imgLine_small.width, imgLine_small.height);
		//3 rect right
		_rectIndicatorR=new Rect (x+rectIndicatorR.x,y+rectIndicatorR.y, indicator.width, indicator.height);
		
		//default
		exitBoxHorslider.normal.background=imgLine_small;
		// The track and thumb styles are fixed to their textures' sizes so the thumb sits on the
		// line image.
		exitBoxHorslider.fixedWidth=imgLine_small.width;
		exitBoxHorslider.fixedHeight=imgLine_small.height;
		exitBoxHorsliderThumb.normal.background=icoBall;
		exitBoxHorsliderThumb.active.background=icoBallActive;
		//thumsize
		exitBoxHorsliderThumb.fixedWidth=icoBall.width;
		exitBoxHorsliderThumb.fixedHeight=icoBall.height;
		
		if(isTouchMode)
		{
			UpdateToucheZone(); 
		}
	}
	
	#endregion Position
	
	#region Interface
	public void OnChangeInput(ControllersScreenMode controllersMode)
	{
		switch(controllersMode)
		{
		case ControllersScreenMode.MouseCursorAndKeyBoard:
			isTouchMode=false;
			break;
		case ControllersScreenMode.OneTouch:
			isTouchMode=true;
			break;
		case ControllersScreenMode.MultiTouch:
			isTouchMode=true;
			break;
		case ControllersScreenMode.None:
			isTouchMode=false;
			break;
		}
	}
	//from GUIInput Controller
	public void OnSetShowHideDonateDialog(bool state)
	{
		// Both flags are set before the width check, so a request made while out of range is kept.
		isShow=state;
		lastEnable=state;
		
		bool isScreenCorrect= Screen.width>=minHorizontalLenght && Screen.width<=maxHorizontalLenght;
		
		if(!isScreenCorrect)
		{
			this.enabled=false;
			
			if(isTouchMode)
			{
				UpdateToucheZone(); 
			}
			return;
		}
		
		this.enabled=state;
		if(isTouchMode)
		{
			UpdateToucheZone(); 
		}
	}
	
	public void OnChangeDataAssetLanguageIdNameIcon(LangugesStrings.ShortData shortData)
	{
		string ID=shortData.ID;
		// "Ch" and "Ko" use image labels with normal and active textures; other languages set only
		// text, and unmatched IDs are ignored.
		if(shortData.languageName=="Ch" || shortData.languageName=="Ko")
		{
			//language
			if(ID==exitQuestionLabel.IDLanguageDB)
			{
				UpdateDataTexture(exitQuestionLabel,shortData,false);
			}else
				if(ID==exitQuestionLabel.IDLanguageDBtextureActive)
			{
				UpdateDataTexture(exitQuestionLabel,shortData,true);
			}else
				if(ID==yesLabel.IDLanguageDB)
			{
				UpdateDataTexture(yesLabel,shortData,false);
			}else
				if(ID==yesLabel.IDLanguageDBtextureActive)
			{
				UpdateDataTexture(yesLabel,shortData,true);
			}else
				if(ID==noLabel.IDLanguageDB)
			{
				UpdateDataTexture(noLabel,shortData,false);
			}else
				if(ID==noLabel.IDLanguageDBtextureActive)
			{
				UpdateDataTexture(noLabel,shortData,true);
			}
			
		}else
		{
			
			//language
			if(ID==exitQuestionLabel.IDLanguageDB)
			{
				UpdateDataText(exitQuestionLabel,shortData);
			}else
				if(ID==yesLabel.IDLanguageDB)
			{
				UpdateDataText(yesLabel,shortData);
			}else
				if(ID==noLabel.IDLanguageDB)
			{
				UpdateDataText(noLabel,shortData);
			}
			
		}
	}
	
	#endregion Interface
	
	#region MessageBoxInit
	
	//initial
	void OnEnable()
	{
		// Re-running Start on each enable re-binds the label actions and resets the slider to
		// neutral.
		Start();
		
	}
	void OnDisable()
	{
		// Tells Controllers the dialog is disabled so its touch zone is reported inactive.
		UpdateToucheZone();
	}
	void Start ()
	{
		yesLabel.function=SelectYes;
		noLabel.function=SelectNo;
		
		OnSetDefaultPosition();
		ResetAllElements();
		// Enabled here depends only on the screen width, not on isShow or lastEnable.
		this.enabled=Screen.width>=minHorizontalLenght && Screen.width<=maxHorizontalLenght;
		
		if(isTouchMode)
		{
			UpdateToucheZone(); 
		}
	}
	#endregion MessageBoxInit
	
	public void Update ()
	{
		// No selection or clicks are processed while a choice's delay is running.
		if(isWaitForSomeThing)
		{
			return;
		}
		//selection						
		if(fieldExitScrolling==0)
		{
			// The slider value is exactly 0, the yes end; values strictly between 0 and 1 only
			// clear the highlights, once per return to the middle.
			isReset=false;
			
			OnSelectYes();
			
		}else
			if(fieldExitScrolling==1)
		{
			isReset=false;
			
			OnSelectNo();
			
		}else
			if(!isReset)
		{
			isReset=true;
			
			OnResetAllElements();
		}
		// Mouse mode polls the labels here; touch mode relies on OnTouchElement.
		if(!isTouchMode)
		{
			yesLabel.ClickUpdateMouseAndKeyBoard();
			
			noLabel.ClickUpdateMouseAndKeyBoard();
		}
	}
	
	public void OnGUI()
	{
		if(isWaitForSomeThing)
		{
			// Holds the slider still during the delay by restoring the value captured at
			// selection.
			fieldExitScrolling=lastFieldExitScrolling;
		}
		// Draw order is background, question, left button, yes label, slider, no label, right
		// button; the buttons need guiskin.customStyles[2].
		GUI.DrawTexture( rectBoxShowMessageBoxQuit, imgDialog );
		exitQuestionLabel.OnGUI();
		
		//1
		if(GUI.Button(_rectIndicatorL,localicoIndicatorL,guiskin.customStyles[2]))
		{
			OnSelectYes();
		}
		yesLabel.OnGUI();
		//2
		fieldExitScrolling=GUI.HorizontalSlider(_rectHorizontalSlider,fieldExitScrolling,0,1,exitBoxHorslider,exitBoxHorsliderThumb);
		
		noLabel.OnGUI();
		//3
		if(GUI.Button(_rectIndicatorR,localicoIndicatorR,guiskin.customStyles[2]))
		{
			OnSelectNo();
		}
	}	
	
	
	//Selecting_YES_&_NO
	#region EXIT_DIALOG_Selection
	//Yes
	private void SelectYes()
	{
		// Linked to yesLabel in Start; setting 0 lets Update register a yes choice.
		fieldExitScrolling=0;
	}
	//default
	private void ResetAllElements()
	{
		// Neutral middle position, used at start and on each enable.
		fieldExitScrolling=.5f;
	}
	//No
	private void SelectNo()
	{
		fieldExitScrolling=1.0f;
	}
	//default method
	private void OnResetAllElements()
	{
		localicoIndicatorL=indicator;
		localicoIndicatorR=indicator;
		
		exitQuestionLabel.SetDefaultStyle();
		yesLabel.SetDefaultStyle();
		noLabel.SetDefaultStyle();
	}
	//delay
	private IEnumerator WaitForExitTime()
	{
		// Yes path: after the delay it asks Controllers to hide this dialog, resets the
		// highlights, unlocks, opens the donate action, then schedules the exit dialog.
		yield return new WaitForSeconds(secondsDelayYes);  
		
		Controllers.SetShowHideDonateDialog(false);
		
		OnResetAllElements();
		
		isWaitForSomeThing=false;
		
		donateButton.OpenDonate();
		// Invoke calls by name after one second, so the string must match ShowExtDialog.
		Invoke("ShowExtDialog",1);
	}
	private void ShowExtDialog()
	{
		Controllers.ShowHideExitDialog(true);
	}
	
	//delay
	private IEnumerator WaitForCloseExitBox()
	{
		
		// No path: after its own delay it hides, resets and unlocks, then asks Controllers for the
		// exit dialog immediately.
		yield return new WaitForSeconds(secondsDelayNo);  
		
		Controllers.SetShowHideDonateDialog(false);
		OnResetAllElements();
		
		isWaitForSomeThing=false;
		Controllers.ShowHideExitDialog(true);
	}
	
	
	//Yes
	private void OnSelectYes()
	{
		// Returns early so a button press and the Update check cannot both start the yes
		// coroutine.
		if(isWaitForSomeThing)
		{
			return;
		}
		localicoIndicatorL=indicatorSelected;
		localicoIndicatorR=indicator;
		
		exitQuestionLabel.SetActiveStyle();
		yesLabel.SetActiveStyle();
		noLabel.SetDefaultStyle();
		
		isWaitForSomeThing=true;
		lastFieldExitScrolling=fieldExitScrolling;
		// Started by name; lastFieldExitScrolling is captured first so OnGUI can hold the slider
		// during the delay.
		StartCoroutine("WaitForExitTime");
		
		resultMessage=true;
	}
	//No
	private void OnSelectNo()
	{
		if(isWaitForSomeThing)
		{
			return;
		}
		localicoIndicatorL=indicator;
		localicoIndicatorR=indicatorSelected;
		
		exitQuestionLabel.SetDefaultStyle();
		yesLabel.SetDefaultStyle();
		noLabel.SetActiveStyle();
		
		isWaitForSomeThing=true;
		
		lastFieldExitScrolling=fieldExitScrolling;
		StartCoroutine("WaitForCloseExitBox");
		
		resultMessage=false;
	}
	#endregion EXIT_DIALOG_Selection
}
