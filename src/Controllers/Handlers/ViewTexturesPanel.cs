/*
 * Shows a scrollable grid of textures in an immediate-mode GUI panel and turns a chosen cell into
 * a material change sent to Controllers. Start sizes the panel, builds one material per texture
 * and works out screen-space copies of the panel-relative rectangles; OnGUI draws the grid, a
 * vertical scroll slider, a density slider and a close button. Mouse input in Update and touch
 * input from OnTouchElement both flip the y axis to GUI space, then scroll, change the grid
 * density through ThumbsDragPosition, or select a cell through UpdateSelectedTexture. FixedUpdate
 * eases touch flings toward a target scroll value.
 */
using UnityEngine;

public class ViewTexturesPanel : MonoBehaviour
{
	/// <summary>
	/// When this is null, a selection only moves the highlight and no material change is sent.
	/// </summary>
	public GUI_User3DModelControl _GUI_User3DModelControl;

	/// <summary>
	/// The index of each texture is also the index of its material in texturesMaterials and the ID
	/// sent on selection.
	/// </summary>
	public Texture2D[] texture2DArray;

	public Material attachBaseMaterialColored;
	public Material[] texturesMaterials;
	
	public Texture2D imagePanel;			// Panel texture
	public Texture2D icoButtonClose;
	public Rect positionPanel;			// Panel position
	public Rect textureArea;			// Texture area
	public Rect rectBtnClose;

	public Rect verticalSlider;
	public GUIStyle styleSlider;
	public GUIStyle styleThumb;
 	public GUIStyle styleBtnClose;
	/// <summary>
	/// Scroll position, running from topValueSlider at the top down to bottomValueSlider (0); the
	/// grid is drawn shifted by valueSlider - topValueSlider.
	/// </summary>
	public float valueSlider;
	public float topValueSlider;
	public float bottomValueSlider;

	public Texture2D imgLine_small;
	public Texture2D icoBallActive;
	public Texture2D icoBall;
	
	public Rect rectHorizontalSlider;
	public float cellSize = 64f;
	
	/// <summary>
	/// Value of the density slider in the range 1 to 3; ThumbsDragPosition snaps it to a whole
	/// step.
	/// </summary>
	public float fieldCellsTexture; 	
	
	Rect textureRect;
	
	public Texture2D icoMask;

	public bool isDrawLyaerMask = false;
	
	/// <summary>
	/// Copy of textureArea moved by the panel origin, so it can be tested against y-flipped input
	/// positions.
	/// </summary>
	public Rect textureAreaToScreenCoordinate;
	public Rect rectHorizontalSliderToScreenCoordinate;

	public GUIStyle styleHorslider;
	public GUIStyle styleHorsliderThumb;

	/// <summary>
	/// Pixels added on each side of the selected cell, so the highlighted cell is drawn larger than
	/// the others and stays centred on its slot.
	/// </summary>
	public float scaleSelectedButton = 70f;

	/// <summary>
	/// Number of grid columns; it is kept in step with cellSize by ThumbsDragPosition.
	/// </summary>
	public int cels = 3;
	public int pxIndentX = 4;
	public int pxIndentY = 4;
	
	/// <summary>
	/// Index of the selected texture; UpdateSelectedTexture treats -1 as "none" and reports
	/// material 0 as the previous one.
	/// </summary>
	int selectedID = 0;
	
	[HideInInspector]
	public AttachFunctionHandler functionExit;

	public Rect touchRect;
	bool isTouchMode;
	
	public int touchLayer = 1;
	
	/// <summary>
	/// True from a press until it moves, lifts or fires a long-press selection.
	/// </summary>
	bool isWhileMouseReadInput = false;
	bool isThumbsDragingStart = false;
	float lastTimePoint;
	/// <summary>
	/// Despite the name, this is the target value for valueSlider that FixedUpdate eases toward.
	/// </summary>
	public float endXPosition;
	/// <summary>
	/// Multiplies finger speed in pixels per second to give the fling distance; valueTime2 scales
	/// the easing fraction used after release.
	/// </summary>
	public float valueTime = 0.2f;
	public float valueTime2 = 127.3f;
	float lastDeltaTime;
	float lastDeltaPosition;
	public bool scrollMode = false;
	public float scrollVelocity = 1.0f;
	
	public float delaySelected = 1f;
	bool isMoved = false;
	private UserModeInput userModeInput;
	/// <summary>
	/// Passed to GUI.DrawTexture; 0 makes it use each texture's own aspect ratio.
	/// </summary>
	public float imageAspect=0.0f;
	float lastFieldCellsTexture;

	/// <summary>
	/// Registers the whole panel rectangle with Controllers on touchLayer, passing the current
	/// enabled flag, so it must run after enabled changes.
	/// </summary>
	void UpdateToucheZone()
	{
		touchRect = positionPanel;
		Controllers.UpdateSpecialRectangles(touchLayer, enabled, touchRect);
	}

	public void OnTouchElement(Touch[] touches)
	{
		// The density slider is checked first; while its thumb is being dragged, none of the
		// scroll or selection logic below runs.
		ThumbsUpdateTouch(touches[0]);
		if (isThumbsDragingStart) { return; }
		if (touches[0].phase == TouchPhase.Began)
		{
			scrollMode = false;
			lastTimePoint = Time.time;
			isWhileMouseReadInput = true;
			isMoved = false;
		}
		else if (touches[0].phase == TouchPhase.Moved)
		{
			Vector2 invertTouchPosition = touches[0].position;
			invertTouchPosition.y = Screen.height - invertTouchPosition.y;
			
			if (textureAreaToScreenCoordinate.Contains(invertTouchPosition))
			{
				lastDeltaTime = touches[0].deltaTime;
				// Touch y grows upward while GUI y grows downward, hence the sign change. For
				// example, a finger moving 10 px up in 0.02 s gives -500 px/s, times 0.2 is -100,
				// so the target is 100 below the current value and the grid follows the finger.
				lastDeltaPosition = - touches[0].deltaPosition.y;
				endXPosition = valueSlider + lastDeltaPosition / lastDeltaTime * valueTime;
				// A lerp fraction of 1 makes FixedUpdate jump straight to the target while
				// dragging.
				scrollVelocity = 1.0f;
				scrollMode = true;
			}
		}
		else if (touches[0].phase == TouchPhase.Ended)
		{
			endXPosition = valueSlider + lastDeltaPosition / lastDeltaTime * valueTime;
			// Sets the easing fraction for the fling after release. With 0.02 s and 10 px it is
			// 0.02 / 10 * 127.3 ≈ 0.25 per fixed step, so a faster flick eases more slowly.
			scrollVelocity = Mathf.Abs(lastDeltaTime / lastDeltaPosition * valueTime2); 
		}
		
		if (touches[0].phase == TouchPhase.Moved)
		{
			isMoved = true;
			isWhileMouseReadInput = false;
		}

		if (touches[0].phase == TouchPhase.Canceled)
		{
			isWhileMouseReadInput = false;
		}
		
		if (touches[0].phase == TouchPhase.Ended)
		{
			isWhileMouseReadInput = false;
			
			// A touch that never moved counts as a tap and selects at once.
			if (!isMoved)
			{
				Vector2 invertTouchPosition = touches[0].position;
				invertTouchPosition.y = Screen.height - invertTouchPosition.y;
			
				if (textureAreaToScreenCoordinate.Contains(invertTouchPosition))
				{
					UpdateSelectedTexture(invertTouchPosition);
				}
			}
		}

		// A long press selects after delaySelected seconds even before the finger lifts;
		// Stationary frames reach this check.
		if (isWhileMouseReadInput)
		{
			if (!isMoved)
			{
				if (Time.time - lastTimePoint >= delaySelected)
				{
					isWhileMouseReadInput = false;
					lastTimePoint = Time.time;

					Vector2 invertTouchPosition = touches[0].position;
					invertTouchPosition.y = Screen.height - invertTouchPosition.y;
					
					if (textureAreaToScreenCoordinate.Contains(invertTouchPosition))
					{
						UpdateSelectedTexture(invertTouchPosition);
					}
				}
			}
		}
	}

	void ResetLerpPosition()
	{
		scrollMode = false;
		endXPosition = valueSlider;
	}

	public void OnNoTouches()
	{
		isWhileMouseReadInput = false;
		isThumbsDragingStart = false;
		ResetLerpPosition();
	}

	void OnEnable()
	{
		// Start rebuilds the layout and resets the scroll each time the panel is enabled.
		Start();
		if (isTouchMode) { UpdateToucheZone(); }
	}

	void OnDisable()
	{
		if (isTouchMode) { UpdateToucheZone(); }
	}

	public void OnSetDefaultPosition()
	{
		if (enabled == false) { return; }
		Start();
	}

	public void OnChangeInput(ControllersScreenMode controllersMode)
	{
		switch(controllersMode)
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
	
	public void OnSetUserManipulation3DModel(UserModeInput userModeInput)
	{
		// Repeated calls with the same mode are ignored; only Disabled acts, by hiding the panel
		// and updating its touch zone.
		if (userModeInput == this.userModeInput) { return; }
		this.userModeInput = userModeInput;
		
		if (userModeInput == UserModeInput.Disabled)
		{
			enabled = false;
			UpdateToucheZone();
		}
	}

	/// <summary>
	/// Each material is a new copy of baseMaterial with one texture as its mainTexture, so later
	/// scale changes affect only that texture's material.
	/// </summary>
	private Material[] CreateMaterialsArray(Material baseMaterial, Texture2D[] arrayTextures)
	{
		int length = arrayTextures.Length;
		Material[] materialsArray = new Material[length];
		
		for (int i = 0; i < length; i++)
		{
			materialsArray[i] = new Material(baseMaterial);
			materialsArray[i].mainTexture = arrayTextures[i];
		}

		return materialsArray;
	}

	public float GetCurrentMaterialScale()
	{
		// Only the x scale is read, because SetCurrentMaterialScale always writes the same value
		// to x and y.
		return GetMaterialFromID(selectedID).mainTextureScale.x;
	}

	public void SetCurrentMaterialScale(float scaleValue)
	{
		Material material = GetMaterialFromID(selectedID);
		Vector2 scale = material.mainTextureScale;
		scale.x = scaleValue;
		scale.y = scaleValue;
		material.mainTextureScale = scale;
	}

	void Start()
	{	
		textureRect = new Rect();

		positionPanel.width = imagePanel.width;			
		positionPanel.height = imagePanel.height;			
		



		// Materials given in the Inspector are kept; they are built from the textures only when
		// none are given.
		if (texturesMaterials == null || texturesMaterials.Length == 0)
		{
			texturesMaterials = CreateMaterialsArray(attachBaseMaterialColored, texture2DArray);
		}


		bottomValueSlider = 0;
		
		valueSlider = topValueSlider;

		rectBtnClose.width = icoButtonClose.width;
		rectBtnClose.height = icoButtonClose.height;

		if (isTouchMode) { UpdateToucheZone(); }

		// textureArea and rectHorizontalSlider are relative to the panel, because OnGUI draws
		// inside BeginArea(positionPanel); adding the panel origin makes them comparable with
		// input positions.
		textureAreaToScreenCoordinate = new Rect(positionPanel);
		textureAreaToScreenCoordinate.x += textureArea.x;
		textureAreaToScreenCoordinate.y += textureArea.y;
		textureAreaToScreenCoordinate.width = textureArea.width;
		textureAreaToScreenCoordinate.height = textureArea.height;
	
		rectHorizontalSliderToScreenCoordinate = new Rect(positionPanel);
		rectHorizontalSliderToScreenCoordinate.x = positionPanel.x + rectHorizontalSlider.x;
		rectHorizontalSliderToScreenCoordinate.y = positionPanel.y + rectHorizontalSlider.y;
		rectHorizontalSliderToScreenCoordinate.width = rectHorizontalSlider.width;
		rectHorizontalSliderToScreenCoordinate.height = rectHorizontalSlider.height;

		styleHorslider.normal.background = imgLine_small;
		styleHorslider.fixedWidth = imgLine_small.width;
		styleHorslider.fixedHeight = imgLine_small.height;

		styleHorsliderThumb.normal.background = icoBall;
		styleHorsliderThumb.active.background = icoBallActive;
		
		styleHorsliderThumb.fixedWidth = icoBall.width;
		styleHorsliderThumb.fixedHeight = icoBall.height;
		
		// These sizes are applied after the screen-space copy above was taken, so that copy uses
		// the values the rectangle had before this call.
		rectHorizontalSlider.width = imgLine_small.width;
		rectHorizontalSlider.height = imgLine_small.height;

		fieldCellsTexture = 1;
	}

	void OnGUI()
	{
		// Draw it!
		GUI.DrawTexture(positionPanel, imagePanel);
		
		GUILayout.BeginArea(positionPanel);
		// The nested area clips the grid to textureArea, so cells scrolled outside it are not
		// drawn.
		GUILayout.BeginArea(textureArea);
			DrawTextures(0, valueSlider - topValueSlider, texture2DArray, cels, pxIndentX, pxIndentY);
		GUILayout.EndArea();
		
		// The top and bottom arguments make the thumb start at the top with offset 0 and move the
		// grid upward as the value falls toward 0.
		valueSlider = GUI.VerticalSlider(verticalSlider, valueSlider, topValueSlider, bottomValueSlider, styleSlider, styleThumb);
		
		fieldCellsTexture = GUI.HorizontalSlider(rectHorizontalSlider, fieldCellsTexture, 1, 3, styleHorslider, styleHorsliderThumb);
			
			if (GUI.Button(rectBtnClose, icoButtonClose, styleBtnClose))
			{
				enabled = false;
				// The touch zone is updated after enabled is set false, so Controllers learns that
				// the panel is closed before functionExit runs.
				UpdateToucheZone();
				functionExit();
			}

		GUILayout.EndArea();
	}
	
	void Update()
	{
		if (!isTouchMode)
		{
			if (Input.GetMouseButtonDown(0))
			{
				isWhileMouseReadInput = true;

				// Mouse y is measured from the bottom of the screen; flipping it gives GUI
				// coordinates.
				Vector3 invertTouchPosition = Input.mousePosition;
				invertTouchPosition.y = Screen.height - invertTouchPosition.y;
		
				if (rectHorizontalSliderToScreenCoordinate.Contains(invertTouchPosition))
				{
					isThumbsDragingStart = true;
					ThumbsDragPosition(invertTouchPosition.x);
				}
			}
			
			if (isThumbsDragingStart && Input.GetKey(KeyCode.Mouse0))
			{
				Vector3 invertTouchPosition = Input.mousePosition;
				invertTouchPosition.y = Screen.height - invertTouchPosition.y;
				
				ThumbsDragPosition(invertTouchPosition.x);
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				isWhileMouseReadInput = false;
				isThumbsDragingStart = false;
			}

			// With the mouse, selection happens only by holding for delaySelected; the else branch
			// keeps moving the timer forward while the button is up, so timing starts at the
			// press.
			if (isWhileMouseReadInput && Input.GetKey(KeyCode.Mouse0))
			{
				if (Time.time - lastTimePoint >= delaySelected)
				{
					isWhileMouseReadInput = false;
					lastTimePoint = Time.time;

					Vector3 invertTouchPosition = Input.mousePosition;
					invertTouchPosition.y = Screen.height - invertTouchPosition.y;
					UpdateSelectedTexture(invertTouchPosition);
				}
			}
			else
			{
				lastTimePoint = Time.time;
			}
		}
	}
	
	// Touch logic for touch!!!
	void ThumbsUpdateTouch(Touch touch)
	{
		if (touch.phase == TouchPhase.Began)
		{
			Vector2 invertTouchPosition = touch.position;
			invertTouchPosition.y = Screen.height - invertTouchPosition.y;

			if (rectHorizontalSliderToScreenCoordinate.Contains(invertTouchPosition))
			{
				isThumbsDragingStart = true;
				ThumbsDragPosition(invertTouchPosition.x);
			}
		}
		else if (touch.phase == TouchPhase.Moved)
		{
			if (isThumbsDragingStart)
			{
				ThumbsDragPosition(touch.position.x);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				isThumbsDragingStart = false;
			}
		}
	}

	/// <summary>
	/// Splits the slider into quarters. The first quarter gives 3 columns of 64 px, the middle half
	/// 2 columns of 100 px and the last quarter 1 column of 200 px. For a 200 px slider at x 100, a
	/// point at 160 lies between 150 and 250 and picks 2 columns. Each step sets its own scroll
	/// range and returns the scroll to the top; points outside the slider change nothing.
	/// </summary>
	void ThumbsDragPosition(float pointX)
	{
		float startX = rectHorizontalSliderToScreenCoordinate.x;
		float endX = rectHorizontalSliderToScreenCoordinate.x + rectHorizontalSliderToScreenCoordinate.width;
		float width = rectHorizontalSliderToScreenCoordinate.width;
		
		float quartW = width / 4;
		float startRange = startX + quartW;
		float endRange = endX - quartW;
		
		if (pointX >= startX && pointX <= startRange)
		{
			cels = 3;
			cellSize = 64;

			topValueSlider = 284.7f;
			valueSlider = topValueSlider;

			fieldCellsTexture = 1;
		}
		else if (pointX > startRange && pointX < endRange)
		{
			cels = 2;
			cellSize = 100;
			
			topValueSlider = 998.7f;
			valueSlider = topValueSlider;
			
			fieldCellsTexture = 2;
		}
		else if (pointX >= endRange && pointX <= endX)
		{
			fieldCellsTexture = 3;
			cels = 1;
			cellSize = 200;

			topValueSlider = 4682f;
			valueSlider = topValueSlider;

		}
	}

	void FixedUpdate()
	{
		// Touch flings only; the target is clamped to the slider range before easing.
		if (isTouchMode && scrollMode)
		{
			if (endXPosition > topValueSlider) { endXPosition = topValueSlider; }
			if (endXPosition < bottomValueSlider) { endXPosition = bottomValueSlider; }
		
			valueSlider = Mathf.Lerp(valueSlider, endXPosition, scrollVelocity);
			
			// Mathf.Lerp clamps its fraction to 0..1, so a fraction of 1 reaches the target
			// exactly and ends the scroll.
			if (valueSlider == endXPosition) { scrollMode = false; }
		}
	}

	void DrawTextures(float x, float y, Texture2D[] textures, int countItemHorizontal, float indentX, float indentY)
	{
		int texturesLength = textures.Length;
		// Both operands are ints, so this is ceiling division done in integers. For example, 7
		// textures in 3 columns give (7 + 2) / 3 = 3 rows.
		float countItemVertical = Mathf.Round((texturesLength + countItemHorizontal - 1) / countItemHorizontal);

		int count = 0;
		for (int i = 0; i < countItemVertical; i++)
		{
			for (int j = 0; j < countItemHorizontal && count < texturesLength; j++)
			{
				if (selectedID == count)
				{
					textureRect.width = cellSize + 2 * scaleSelectedButton;
					textureRect.height = cellSize + 2 * scaleSelectedButton;

					// Each slot starts at j * cellSize + indentX * (j + 1); for j = 1, 64 px cells
					// and a 4 px indent that is 72. The enlarged selected cell is shifted back by
					// scaleSelectedButton so it stays centred on its slot.
					textureRect.x = x + j * cellSize + indentX * (j + 1) - (textureRect.width - cellSize) / 2;
					textureRect.y = y + i * cellSize + indentY * (i + 1) - (textureRect.height - cellSize) / 2;
				}
				else
				{
					textureRect.width = cellSize;
					textureRect.height = cellSize;

					textureRect.x = x + j * cellSize + indentX * (j + 1);
					textureRect.y = y + i * cellSize + indentY * (i + 1);
				}
				
				GUI.DrawTexture(textureRect, textures[count],ScaleMode.ScaleAndCrop,false,imageAspect);
				if(isDrawLyaerMask) GUI.DrawTexture(textureRect, icoMask,ScaleMode.ScaleAndCrop,true,imageAspect);

				count++;
			}
		}
	}

	private float GetLengthY(int countItem)
	{
		// Height of countItem cells stacked with one indent between neighbours; for 3 cells of 64
		// px with a 4 px indent this gives 2 * 4 + 3 * 64 = 200.
		return ((countItem - 1) * pxIndentY + countItem * cellSize);
	}

	protected Texture2D[] CreateTextureArray(int width, int height, Color32[] argColors)
	{	
		int length = argColors.Length;
		Texture2D[] texturesArray = new Texture2D[length];
		
		for (int i = 0; i < length; i++)
		{
			texturesArray[i] = CreateTexture(width, height, argColors[i]);
		}

		return texturesArray;
	}

	private Texture2D CreateTexture(int width, int height, Color32 color32)
	{	
		Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false, false);

		texture.SetPixel(1, 0, color32);
		texture.SetPixel(0, 1, color32);

		texture.wrapMode = TextureWrapMode.Clamp;
		texture.filterMode = FilterMode.Point;
		texture.anisoLevel = 9;
		texture.Apply();
        
		return texture;
	}

	public Material GetMaterialFromID(int id)
	{
		if (texturesMaterials == null || texturesMaterials.Length == 0)
		{
			texturesMaterials = CreateMaterialsArray(attachBaseMaterialColored, texture2DArray);
		}

		// An id outside the array throws IndexOutOfRangeException.
		return texturesMaterials[id];
	}
	
	void UpdateSelectedTexture(Vector2 invertPosition)
	{
		if (!positionPanel.Contains(invertPosition)) { return; }

		float positionX = invertPosition.x - positionPanel.x;
		float positionY = invertPosition.y - positionPanel.y;

		// The point is made relative first to the panel and then to textureArea, the same origin
		// DrawTextures uses.
		float pointerX = positionX - textureArea.x;
		float pointerY = positionY - textureArea.y;
		
		Vector2 selectPoint = new Vector2(pointerX, pointerY);
		bool isIntersectionTexture = false;

		// Calculate X and Y position active texture.
		int count = 0;
		int selectedID = 0;
		
		int length = texture2DArray.Length;
		// This rebuilds the grid with the same formulas as DrawTextures but without enlarging the
		// selected cell. For example, with 64 px cells, a 4 px indent and no scroll, the point
		// (75, 10) falls in the cell at x 72..136, y 4..68, which is id 1.
		float countItemVertical = Mathf.Round((length + cels - 1) / cels);

		Rect rect = new Rect();
		rect.width = cellSize;
		rect.height = cellSize;
		
		float x = 0;
		float y = valueSlider - topValueSlider;
		
		for (int i = 0; i < countItemVertical; i++)
		{
			for (int j = 0; j < cels && count < length; j++)
			{
				rect.x = x + j * cellSize + pxIndentX * (j + 1);
				rect.y = y + i * cellSize + pxIndentY * (i + 1);
				
				// The second test rejects points inside a cell that is scrolled outside the
				// visible texture area.
				if (rect.Contains(selectPoint) && new Rect(0, 0, textureArea.width, textureArea.height).Contains(selectPoint))
				{
					isIntersectionTexture = true;
					selectedID = count;
				}
				
				count++;
			}
		}
		
		// Send Neww Material!
		if (isIntersectionTexture)
		{
			if (_GUI_User3DModelControl != null)
			{
				DataSetSubObject dataSetSubObject = new DataSetSubObject();
				dataSetSubObject.IDnewMaterial = selectedID;
				dataSetSubObject.IDlastMaterial = this.selectedID;
				dataSetSubObject.go = null;
				// texturesMaterials is read directly here, so it must already have been built by
				// Start or GetMaterialFromID.
				dataSetSubObject.newMaterial = texturesMaterials[selectedID];
				
				if (this.selectedID == -1)
				{
					dataSetSubObject.lastMaterial = texturesMaterials[0];
				}
				else
				{
					dataSetSubObject.lastMaterial = texturesMaterials[this.selectedID];
				}

				dataSetSubObject.sender = this;
				Controllers.SetColorSubObject(dataSetSubObject);
			}	
			
			// The selection is stored even when no control is assigned, so the highlight still
			// moves.
			this.selectedID = selectedID;
		}
	}
}
