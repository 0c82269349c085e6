using UnityEngine;

[System.Serializable]
public class GUIElementWrapper
{
	/// <summary>
	/// Тип обрабатываемого объекта "текст" или "картинка."
	/// </summary>
	public enum EnumMode
	{
		DrawText,//если текст, то указываем тег текста из таблици стрингов и получаем его оттуда. Если в таблице текст не заполнен для кнопа,
							//то мы должны указать запасной текст с которым всёравно рисуем кнопку. Текст берем из InspektorField text.
		DrawTexture
	}
	public string IDLanguageDB;
	public string text;
	public Rect margine;
	
	public float shadowDeltaX = 0;
	public float shadowDeltaY = 0;

	public GUIStyle styleLabel;
	public GUIStyle styleLabelActive;
	public GUIStyle styleShadowLabel;

	[HideInInspector]public Rect position;
	[HideInInspector]public Rect positionShadow;

	public AttachFunctionHandler function;

	public EnumMode enumMode;
	public string IDLanguageDBtextureActive;

	public Texture2D texture2d;
	public Texture2D texture2dActive;

	private bool isActive = false;
	private GUIStyle _styleLabel;
	private Texture2D _texture2d;

	/// <summary>
	/// Произвести пересчёт прямоугоолников кнопок в зависимости от размеров ректангла.
	/// </summary>
	/// <param name="parentRectangle">Parent rectangle.</param>
	public void SetTextForParentRectangle(Rect parentRectangle)
	{
		// margine.x and margine.y are offsets from the parent corner; margine.width and
		// margine.height are the absolute size. A parent at (100, 50) with margine (10, 5, 80, 20)
		// gives (110, 55, 80, 20).
		position = new Rect(parentRectangle.x + margine.x, parentRectangle.y + margine.y, margine.width, margine.height);
		positionShadow = new Rect(position);
		positionShadow.x += shadowDeltaX;
		positionShadow.y += shadowDeltaY;
	}

	public void SetDefaultStyle()
	{
		isActive = false;
		if(enumMode==EnumMode.DrawText)
		{
			_styleLabel = styleLabel;
		}else{
			_texture2d = texture2d;
		}
	}

	public void SetActiveStyle()
	{
		isActive = true;
		if(enumMode==EnumMode.DrawText)
		{
			_styleLabel = styleLabelActive;
		}else{
			_texture2d = texture2dActive;
		}
	}

	public void UpdateIconsOrText()
	{
		// Reapplies the current state so that changes to the style or texture fields take effect.
		if(isActive)
		{
			SetActiveStyle();
		}else
		{
			SetDefaultStyle();
		}
	}
	
	/// <summary>
	/// Обновить шрифт для кнопок с текстом.
	/// </summary>
	/// <param name="font">Font.</param>
	public void SetFont(Font font)
	{
		styleLabel.font = font;
		styleLabelActive.font = font;
		styleShadowLabel.font = font;
	}

	/// <summary>
	/// Нарисовать экранный элемент. Текст или текстуру.
	/// </summary>
	public void OnGUI()
	{
		if(enumMode == EnumMode.DrawText)
		{
			// Nothing is drawn until SetDefaultStyle or SetActiveStyle has set _styleLabel. The
			// shadow is drawn first so the label sits on top.
			if(styleShadowLabel!=null && _styleLabel!=null)
			{
				GUI.Label(positionShadow, text, styleShadowLabel);
				GUI.Label(position, text, _styleLabel);
			}
		}
		else
		{
			if(_texture2d!=null)
			{
				GUI.DrawTexture(position, _texture2d);
			}
		}
	}
	
	public void ClickUpdateMouseAndKeyBoard()
	{
		if(function!=null)
		{
			Vector2 mousePosition = Input.mousePosition;
			// Input uses a bottom-left origin and GUI rects a top-left one, so y is flipped.
			mousePosition.y = Screen.height - mousePosition.y;
			// The hit test uses the shadow rect, which is the label rect moved by the shadow
			// offset.
			if ( Input.GetMouseButtonUp(0) && positionShadow.Contains( mousePosition ) ) 
			{
				function();
			}
		}
	}

	public void TouchUpdate(Touch[] touches, Vector2 invertPosition)
	{
		if(function!=null)
		{
			foreach(Touch touch in touches)
			{
				// Fires when a touch begins, while the mouse path fires on release; each touch
				// that begins inside calls function once.
				if(touch.phase == TouchPhase.Began)
				{
					Vector2 touchPosition = touch.position;
					touchPosition.y = Screen.height - touchPosition.y;
					if( positionShadow.Contains(touchPosition))
					{
						function();
					}
				}
			}
		}						
	}
}
