/*
 * Shows a single tooltip above a target rectangle, drawing localized text with a shadow or, for
 * languageName "Ch" or "Ko", an image. The instance registers itself in the static _GUI_Tooltip
 * when Screen.width is within range. The static helpers only act through that instance, and
 * CreateToolTip forwards a ToolTipData to Controllers.SetShowToolTip. OnShowToolTip looks up the
 * LanguageData entry by ID, picks the background for the type, computes the position and enables
 * the component. It then calls OnSetDefaultPosition to build the GUI rectangles. Update starts the
 * Exit coroutine once the mouse leaves targetRect, which disables the tooltip after
 * secondsDelayHide.
 */
using UnityEngine;
using System.Collections;

public class GUI_Tooltip : MonoBehaviour {
    
    [System.Serializable]
    public class LanguageData
    {
        /// <summary>
        /// Matched against both ShortData.ID on a language change and ToolTipData.ID when a tooltip
        /// is shown.
        /// </summary>
        public string ID;
        public string text;
        public Texture2D textImage;
        public Rect positionText;
        public Font font;
    }
        
    //Редактируемые настройки
	public int minHorizontalLenght = 0;					//Минимальный экранное разрешение для смены окон
	public int maxHorizontalLenght; 					//Максимальный экранное разрешение для смены (нужно для экранов 320х, 480х, 960х)

    
	public enum TypeToolTip
	{
		center = 0,
		left = 1,
		right = 2
	}
    
	public TypeToolTip typeToolTip = TypeToolTip.center;
    
    public enum TypeToolTipPaint
    {
        text    = 0,
        image   = 1,
    }
        
    public TypeToolTipPaint typeToolTipPaint = TypeToolTipPaint.text;
    
  
	public float timeShowBeforePause = 1.0f;			//Задается время по истечению которого будет вызвана Paused

	public Texture2D imageCenter;						//Фоновая текстура ToolTip
	public Texture2D imageLeft;							//Фоновая текстура ToolTip
	public Texture2D imageRight;						//Фоновая текстура ToolTip

	public Vector2 identToolCenter;						//Смещение ToolTip
	public Vector2 identToolLeft;						//Смещение ToolTip
	public Vector2 identToolRight;						//Смещение ToolTip

	public string text;									//Текст ToolTip
	public Texture2D textImage;							//Иконка языка
	public Vector2 position;						   	//Позиция ToolTip
    public Vector2 positionShadowText;					//Позиция ShadowText ToolTip
	public GUIStyle styleLabel;							//Позиция ToolTip
	public GUIStyle styleLabelShadow;					//Позиция ToolTip
	public Rect rectText;
	private Rect rect;
	
	private Rect _rectText;
	private Rect _rectTextShadow;
	
	public Rect targetRect;								//Область которую нужно будет проверять на выход
	private Texture2D image;
	
	/// <summary>
	/// Set in Awake and OnSetDefaultPosition only when the screen width is in range; IsShow,
	/// WaitForClose and CreateToolTip do nothing useful while it is null.
	/// </summary>
	private static GUI_Tooltip _GUI_Tooltip;		//Глобальный экземпляр установленный на камеру
	
	public LanguageData[] languageData;	//Для синхронизации с файлом языка
	
	
	public class ToolTipData								//Отдаваемый класс необходимых Data для GUI_ToolTip
	{
		public string ID;
		public TypeToolTip typeToolTip;
		public Rect targetRect;	
	}

	//Change language
	public void OnChangeDataAssetLanguageIdNameIcon(LangugesStrings.ShortData shortData)
	{
        // Every entry with a matching ID is overwritten, duplicates included.
        for (int i = 0; i < languageData.Length; i++)
        {
            if(languageData[i].ID == shortData.ID)
            {
                languageData[i].text = shortData.text;
                languageData[i].textImage = shortData.icon;
                languageData[i].positionText = shortData.position;
                languageData[i].font = shortData.font;
            }
        }
	}
    
	/// <summary>
	/// Only the first matching entry is used; if no ID matches, the tooltip keeps its previous
	/// state.
	/// </summary>
	public void OnShowToolTip(ToolTipData toolTipData)
	{
		//Disable if unsuitable screen resolution
		bool isCorrectRes = Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght;
        
		if(isCorrectRes)
		{
	    		//Verify all
        		foreach(LanguageData _languageData in languageData)
        		{
        			if(_languageData.ID == toolTipData.ID)
        			{                      
                    		text = _languageData.text;
							rectText = _languageData.positionText;                    
                        
                            if(_languageData.textImage != null)
                            {
                                textImage = _languageData.textImage;
 
                                // With an image, the text rectangle takes the image's size instead
                                // of the stored one.
                                rectText.width = textImage.width;
                                rectText.height = textImage.height;
                            }
                            else
                            {
                                textImage = null;
                            }
                            typeToolTip = toolTipData.typeToolTip;
                        
                    		targetRect = toolTipData.targetRect;
			
		                //Align position
	            		switch (typeToolTip)
	            		{
	            			case TypeToolTip.center:
	            				image = imageCenter;
                                // x centers the background over the target; for example, target x
                                // 100 and width 60 with a 40-pixel image give 100 + (30 - 20) =
                                // 110, plus the offset. y is stored bottom-up, and
                                // OnSetDefaultPosition turns it back into rect.y = target.y -
                                // image.height + offset. With height 480, target y 200 and image
                                // height 50, y is 330 and rect.y is 150.
                                position.x = toolTipData.targetRect.x + (targetRect.width/2f - image.width/2f) + identToolCenter.x;
                                position.y = Screen.height - targetRect.y + image.height - identToolCenter.y;
	            				break;
	            			case TypeToolTip.left:
	            				image = imageLeft;
	            				position.x = toolTipData.targetRect.x + (toolTipData.targetRect.width/2f - image.width/2f) + identToolLeft.x;
                                position.y = Screen.height - targetRect.y + image.height - identToolLeft.y;
	            				break;
	            			case TypeToolTip.right:
	            				image = imageRight;
                                position.x = toolTipData.targetRect.x + (toolTipData.targetRect.width/2f - image.width/2f) + identToolRight.x;
                                position.y = Screen.height - targetRect.y + image.height - identToolRight.y;
	            				break;
						}
            
                		// Cancels a pending hide so an Exit started for an earlier tooltip cannot
                		// disable this one.
                		StopCoroutine("Exit");
                		enabled = true;

                		// Switching the joystick off and on again makes Unity run its disable and
                		// enable callbacks.
                		GUI_Joystick.joystick.enabled = false;
                		GUI_Joystick.joystick.enabled = true;
                		
    					OnSetDefaultPosition();
                		return;
        			}
        		}
		}
		else//Wrong нету разрешения ведь enabled = false не меняйте Awake
		{
			enabled = false;
		}
	}
	
	//Reset orientation possition
	public void OnSetDefaultPosition()
	{
		if(Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght)
		{
			_GUI_Tooltip = this;

			// position.y is converted back to GUI coordinates here; the text and shadow rectangles
			// are offsets from the background.
			rect = new Rect(position.x, Screen.height - position.y, image.width, image.height);
		
		    _rectText = new Rect(rect.x + rectText.x, rect.y + rectText.y, rectText.width, rectText.height);	
            _rectTextShadow = new Rect(_rectText.x + positionShadowText.x, _rectText.y + positionShadowText.y, rectText.width, rectText.height);
         }
	}
	
	public void OnChangeDataAssetLanguage(LangugesStrings.ShortData shortdata)
	{
		// "Ch" and "Ko" draw the text image; all other languages draw the label text.
		typeToolTipPaint = (shortdata.languageName == "Ch" || shortdata.languageName == "Ko") ? TypeToolTipPaint.image : TypeToolTipPaint.text;
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(rect, image);
        
        if(typeToolTipPaint == TypeToolTipPaint.text)
        {
        			// The shadow is drawn first so the main label covers it.
        			GUI.Label(_rectTextShadow, text, styleLabelShadow);

        			GUI.Label(_rectText, text, styleLabel);

        }
        else
        {
            if(textImage != null)
            {
                GUI.DrawTexture(_rectText, textImage);
            }
        }
	}
	
	void Awake()
	{
		// Gives OnGUI and OnSetDefaultPosition a texture before the first tooltip is shown.
		image = imageCenter;
        
		if(Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght)
		{
			_GUI_Tooltip = this;
		}
	}
	
	void Update()
	{
		//1.Проверить если тач или мышка выходят за область tooltip и allignment то закрыть
		Vector3 guipos = Input.mousePosition;
		// The mouse y is flipped to GUI coordinates so it can be compared with targetRect.
		guipos.y = Screen.height - guipos.y;

		if (!targetRect.Contains(guipos))
		{
			WaitForClose();
		}
	}
	
    public float secondsDelayHide = 0.5f;
    

	
	//Показывать ли ToolTip
	public static bool IsShow()
	{
		// Returns false when there is no registered instance or its object is inactive.
		if(_GUI_Tooltip != null && _GUI_Tooltip.gameObject.activeSelf)
		{
			return _GUI_Tooltip.enabled;
		}
		
		return false;
	}
	
	//Метод заставит ToolTip самостоятельно исчезнуть
	public static void WaitForClose()
	{
        if(_GUI_Tooltip != null && _GUI_Tooltip.gameObject.activeSelf)
        {
            _GUI_Tooltip.StartCoroutine("Exit");
        }
	}
	

    IEnumerator Exit()
	{
			yield return new WaitForSeconds(secondsDelayHide);
			enabled = false;
    }
	
	//Метод вызывает ToolTip
	public static void CreateToolTip(string ID, Rect targetRect, TypeToolTip typeToolTip)
	{
        // Forwards only when a registered instance is active.
        if(_GUI_Tooltip != null && _GUI_Tooltip.gameObject.activeSelf)
		Controllers.SetShowToolTip(new ToolTipData(){ID = ID, targetRect = targetRect, typeToolTip = typeToolTip});
	}
}
