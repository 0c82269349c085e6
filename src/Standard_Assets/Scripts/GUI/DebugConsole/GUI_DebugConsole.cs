/*
 * Keeps an on-screen log. Print appends numbered, timestamped lines to the static instance's text
 * while logging is on, and OnGUI shows that text in a scroll area with toggle buttons. The console
 * also registers its text area as a touch zone through Controllers, which finds it by the public
 * touchLayer and touchRect fields.
 */
using UnityEngine;

public class GUI_DebugConsole : MonoBehaviour
{
	private string textAreaString;
	public GUIStyle styleTextArea;
	
	public bool view;
	
	public bool 	autoScrolling = false;
	public bool		logOn;
			
	private Vector2 scroll;
	
	static public GUI_DebugConsole _GUI_DebugConsole;

	ulong countLine = 0;
	
	private Rect rectTextArea;
	private Rect btnRect;
	private Rect btnRectClear;
	private Rect btnRectAutoScroll;
	private Rect btnRectStopLog;
	
	public Rect touchRect;

	/// <summary>
	/// A layer this high sorts first among the scanned zones, so the console's area is hit before
	/// any zone beneath it.
	/// </summary>
	public int touchLayer = 10000;
	
	void UpdateToucheZone()
	{
		touchRect = rectTextArea;
		
		// The zone counts as active only while the console is shown and the component is enabled;
		// OnEnable and OnDisable call this so the zone follows the component.
		Controllers.UpdateSpecialRectangles(touchLayer, view && enabled, touchRect);
	}
	
    public void OnTouchElement(Touch[] touches)
    {
    	if (!enabled) return;
    }
    
    public void OnNoTouches()
    {
    }
    
	void OnEnable()
	{
		UpdateToucheZone();
	}

	void OnDisable()
	{
		UpdateToucheZone();
	}
	
	public void OnSetDefaultPosition()
	{
    	if (!enabled) return;

		// The text area is 70 percent of the screen and centered; on 1920x1080 it is 1344x756 at
		// 288,162.
		float screenWidth = Screen.width / 100f * 70f;
		float screenHeight = Screen.height / 100f * 70f;
		
		float xStartGUI = (Screen.width - screenWidth) / 2f;
		float yStartGUI = (Screen.height - screenHeight) / 2f;
		
		rectTextArea = new Rect(xStartGUI, yStartGUI, screenWidth, screenHeight);
		
		// Buttons are 110x30, sit just above the area's top edge, and step left from its right
		// edge in 110-pixel slots.
		btnRect = new Rect(xStartGUI + screenWidth - 110.0f, yStartGUI - 30, 110, 30);
		btnRectClear = new Rect(xStartGUI + screenWidth - 220.0f, yStartGUI - 30, 110, 30);
		btnRectAutoScroll = new Rect(xStartGUI + screenWidth - 330.0f, yStartGUI - 30, 110, 30);
		
		btnRectStopLog = new Rect(xStartGUI + screenWidth - 440.0f, yStartGUI - 30, 110, 30);
		
		UpdateToucheZone();
	}
	
	void Awake()
	{
		_GUI_DebugConsole = this;
	}
	
	void Start()
	{
		OnSetDefaultPosition();
		
   		Print("Start Debug Console at: " + System.DateTime.Now.ToString("mm:ss:fffff"));
	}

	void OnGUI()
	{
		if (view)
		{
			GUILayout.BeginArea(rectTextArea);

			scroll = GUILayout.BeginScrollView(scroll, false, true, GUILayout.Height(rectTextArea.height));
			GUILayout.Label(textAreaString, styleTextArea);

			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
		
	    if (view)
	    {
	    	
		    if (GUI.Button(btnRectStopLog, "Log On/Off"))
		    {
		        logOn = !logOn;
		    }

		    if (GUI.Button(btnRectAutoScroll, "Auto On/Off"))
		    {
		        autoScrolling = !autoScrolling;
		    }
	    	
		    
		    if (GUI.Button(btnRectClear, "Clear"))
		    {
		        textAreaString = string.Empty;
		    }
	    }
	    
	    // Drawn even while the console is hidden, so it can always be reopened; each toggle
	    // refreshes the touch zone.
	    if (GUI.Button(btnRect, "Console On/Off"))
	    {
	        view = !view;
	        
	        UpdateToucheZone();
	    }
	}
	    
	static public void Print(string text)
	{
		// Text is dropped when no console has woken, logging is off or the component is disabled.
		if (_GUI_DebugConsole == null || !_GUI_DebugConsole.logOn || !_GUI_DebugConsole.enabled) return;
		
		_GUI_DebugConsole.countLine++;
				
   		// The timestamp shows minutes, seconds and five fractional digits, after a running line
   		// number.
   		_GUI_DebugConsole.textAreaString += _GUI_DebugConsole.countLine.ToString() + ") " + System.DateTime.Now.ToString("mm:ss:fffff") + ": " + text + "\n";

		// With auto-scroll on, a large scroll offset keeps the view at the latest lines.
		if (_GUI_DebugConsole.autoScrolling) _GUI_DebugConsole.scroll.y = 10000;
	}
}
