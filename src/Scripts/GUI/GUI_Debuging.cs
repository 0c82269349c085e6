/*
 * A debug overlay drawn with Unity's immediate-mode GUI. [ExecuteInEditMode] lets it also run in
 * the editor. Update measures a smoothed frame rate into _fps, and OnGUI draws one of two panels
 * depending on _showPanel. The collapsed panel shows only the fps and a Show button. The expanded
 * panel shows screen info and sliders for a pending resolution, which Screen.SetResolution applies
 * on a button press. It also has sliders that write live into gui_MainMenu2's thumb indents and
 * the accelerometer sensitivities on Acceleration.acceleration.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GUI_Debuging : MonoBehaviour {
	
	/// <summary>
	/// Must be assigned before the panel is expanded, since that branch reads its skin and writes
	/// its indent fields every GUI pass; the collapsed branch never touches it.
	/// </summary>
	public GUI_MainMenu2 gui_MainMenu2;
	
	public string btnText;
	public Rect btnTextRect;
	
	/// <summary>
	/// Chooses which branch OnGUI draws; the Show and Hide buttons flip it, and the new branch
	/// appears on the next GUI pass.
	/// </summary>
	public bool _showPanel = false;
	/// <summary>
	/// Reciprocal of the smoothed frame time, e.g. a smoothDeltaTime of 0.02 gives 50.
	/// </summary>
	float _fps;
	
	/// <summary>
	/// _mainBox1 frames the expanded panel and _mainBox2 the collapsed one; rectBoxShow and
	/// rectBoxHide are the matching layout areas.
	/// </summary>
	public Rect _mainBox1;
	public Rect _mainBox2;
	
	public Rect rectBoxHide;
	public Rect rectBoxShow;
	
	/// <summary>
	/// Dereferenced in both branches of OnGUI, so it must be set in the inspector.
	/// </summary>
	public GUISkin guiSkin;
	/// <summary>
	/// Pending resolution edited by the sliders; it can differ from the real screen size until a
	/// resolution button is pressed.
	/// </summary>
	private float screenHeight;
	private float screenWidth;
	
	/// <summary>
	/// Fixed widths for the label, slider and value columns of every slider row.
	/// </summary>
	public float left = 130f;
	public float center = 200f;
	public float right = 30f;
	public void SetDefaultPosition(){
	}
	public void SetControllersScreenMode(ControllersScreenMode controllersMode){
	}

	// Use this for initialization
	void Start () {
		
		// Seeds the pending resolution from the current screen so the sliders start at the real
		// size.
		screenHeight = Screen.height;
		screenWidth = Screen.width;
	}
	
	// Update is called once per frame
	void Update () {
		// A zero frame time makes this float division give infinity rather than throw.
		_fps = 1.0f / Time.smoothDeltaTime;
	}
			
	void OnGUI(){
		
		if(_showPanel == false){
			
			GUI.Box(_mainBox2, "Debuging", guiSkin.box);
			
			GUILayout.BeginArea(rectBoxHide);
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
		
			// Custom numeric format with a literal prefix, e.g. 1234.56 shows as "fps: 1,234.6"
			// under a culture using comma grouping.
			GUILayout.Label(_fps.ToString("fps: #,##0.0"), guiSkin.label, GUILayout.Width(90));
			
			if(GUILayout.Button("Show")){
				_showPanel = true;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();

			GUILayout.EndArea();
			
		}else{
			
			GUI.Box(_mainBox1, "Debuging", guiSkin.box);
				
			GUILayout.BeginArea(rectBoxShow);
			GUILayout.BeginVertical ();
			
			// Shows the slider padding from the main menu's skin, not from this component's own
			// guiSkin.
			GUILayout.Label("Pading left: " + gui_MainMenu2.guiSkin.horizontalSlider.padding.left.ToString());
			
			GUILayout.Label("Pading right: " + gui_MainMenu2.guiSkin.horizontalSlider.padding.right.ToString());
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
		
			GUILayout.Label(_fps.ToString ("fps: #,##0.0"), guiSkin.label, GUILayout.Width(90));
			
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Hide")){
				_showPanel = false;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("Screen orientation: " + Screen.orientation.ToString(), guiSkin.label);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("Screen width: " + Screen.width.ToString(), guiSkin.label);
			GUILayout.FlexibleSpace();
			GUILayout.Label("Screen height: " + Screen.height.ToString(), guiSkin.label);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("Screen width:", guiSkin.label, GUILayout.Width(left));
			// Range 300 to 1280; the value is stored back each pass and truncated when shown or
			// applied, so 799.7 shows and applies as 799.
			screenWidth = GUILayout.HorizontalSlider (screenWidth, 300, 1280, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(center));
			GUILayout.Label(((int)screenWidth).ToString(),guiSkin.label, GUILayout.Width(right));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();

	
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("Screen height:", guiSkin.label, GUILayout.Width(left));
			screenHeight = GUILayout.HorizontalSlider (screenHeight, 300, 1280, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(center));
			GUILayout.Label(((int)screenHeight).ToString(),guiSkin.label, GUILayout.Width(right));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			if(GUILayout.Button("Set Screen", GUILayout.Height(40))){
				// The third argument requests fullscreen; the resolution only changes here or
				// through the plus and minus buttons.
				Screen.SetResolution((int)screenWidth, (int)screenHeight, true);	
			}
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Width +", GUILayout.Height(40))){
				// Steps the pending width by one and applies it at once, e.g. 799.7 becomes 800.7
				// and is applied as 800.
				screenWidth = screenWidth + 1;
				Screen.SetResolution((int)screenWidth, (int)screenHeight, true);	
			}
			
			if(GUILayout.Button("Width -", GUILayout.Height(40))){
				screenWidth = screenWidth - 1;
				Screen.SetResolution((int)screenWidth, (int)screenHeight, true);	
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
	
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Height +", GUILayout.Height(40))){
				screenHeight = screenHeight + 1;
				Screen.SetResolution((int)screenWidth, (int)screenHeight, true);	
			}
			
			if(GUILayout.Button("Height -", GUILayout.Height(40))){
				screenHeight = screenHeight - 1;
				Screen.SetResolution((int)screenWidth, (int)screenHeight, true);	
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("Left:", guiSkin.label, GUILayout.Width(left));
			// Writes straight into the main menu's field on every pass, within 0 to 1000.
			gui_MainMenu2.leftThumbHorizantalIndent = GUILayout.HorizontalSlider (gui_MainMenu2.leftThumbHorizantalIndent, 0.0f, 1000.0f, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(center));
			GUILayout.Label(((int)gui_MainMenu2.leftThumbHorizantalIndent).ToString(), guiSkin.label, GUILayout.Width(right));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("Right:", guiSkin.label, GUILayout.Width(left));
			gui_MainMenu2.rightThumbHorizantalIndent = GUILayout.HorizontalSlider (gui_MainMenu2.rightThumbHorizantalIndent, 0.0f, 1000.0f, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(center));
			GUILayout.Label(((int)gui_MainMenu2.rightThumbHorizantalIndent).ToString(), guiSkin.label, GUILayout.Width(right));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("SensitivityAccelX: ", guiSkin.label, GUILayout.Width(left));
			// Edits the sensitivity on the shared Acceleration.acceleration instance, within 1 to
			// 5, shown with one decimal, e.g. 2.34 as " 2.3".
			Acceleration.acceleration.sensitivityAccelerometerX = GUILayout.HorizontalSlider (Acceleration.acceleration.sensitivityAccelerometerX, 1.0f, 5.0f, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(center));
			GUILayout.Label((Acceleration.acceleration.sensitivityAccelerometerX).ToString(" #,##0.0"), guiSkin.label, GUILayout.Width(right));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			
			GUILayout.BeginHorizontal ();	
			GUILayout.FlexibleSpace();
			GUILayout.Label("SensitivityAccelY: ", guiSkin.label, GUILayout.Width(left));
			Acceleration.acceleration.sensitivityAccelerometerY = GUILayout.HorizontalSlider (Acceleration.acceleration.sensitivityAccelerometerY, 1.0f, 5.0f, guiSkin.horizontalSlider, guiSkin.horizontalSliderThumb, GUILayout.Width(center));
			GUILayout.Label((Acceleration.acceleration.sensitivityAccelerometerY).ToString(" #,##0.0"), guiSkin.label, GUILayout.Width(right));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal ();
			

			// Every Begin call above must be closed here in reverse order, or the GUI layout
			// throws on mismatched groups.
			GUILayout.EndVertical ();
			GUILayout.EndArea();
		}
	}
}
