/*
 * Builds a horizontal slider whose track texture is stitched at runtime from a left piece, a
 * rounded count of center pieces and a right piece. The track is drawn in OnGUI beneath a
 * GUI.HorizontalSlider that reports value changes to a callback. SetCenterPosition sizes the track
 * and centers it in a destination rectangle, while Repaint rebuilds the thumb style and track from
 * the stored width and position. The slider only enables itself while Screen.width is within the
 * min/max bounds.
 */
using UnityEngine;

public class DynamicHorizontalSlider : MonoBehaviour {
	public float minHorizontalLenght;
	public float maxHorizontalLenght;
	public delegate void ChangeValueHandler(float scrollValue);
	/// <summary>
	/// Set by SetCenterPosition and called from OnGUI with the new value whenever dragging changes
	/// it.
	/// </summary>
	private ChangeValueHandler functionOnChangeValue;
	/// <summary>
	///ScrollBar на горизонтальных экранах 
	/// </summary>
	public struct HorizontalScroolBarData
	{
		public Rect rectDestination;
		public float currentValue;
		public float minValue;
		public float maxValue;
		public ChangeValueHandler functionOnChangeValue;
	}
	/// <summary>
	/// Крайняя левая позиция.
	/// </summary>
	public float x;
	/// <summary>
	/// Верхняя позиция.
	/// </summary>
	public float y;
	/// <summary>
	/// Ширина.
	/// </summary>
	public float userWidth;
	/// <summary>
	/// Реальная ширина.
	/// </summary>
	public float realWidth;

	public float currentValue;
	public float minValue;
	public float maxValue;

	//это наш стиль скрол бара
	public Texture2D leftPieceOfTexture;
	public Texture2D centerPieceOfTexture;
	public Texture2D rightPieceOfTexture;

	public Texture2D icoBallActive;
	public Texture2D icoBall;

	public GUIStyle horizontalSlider;

	private Rect rectPosition;
	private Texture2D horizontalSliderTexture2D;
	private GUIStyle horizontalSliderThumb;
	private int viewCountCenterTexture;
	/// <summary>
	/// Track height, copied from the center piece in Repaint; used for the texture height and for
	/// vertical centering.
	/// </summary>
	private float height;
	private float lastScrollValue;
	/// <summary>
	/// Static, so every instance shares it: the last state passed to OnSetHorizntalScrollBar, which
	/// OnSetDefaultPosition uses to decide whether to re-enable.
	/// </summary>
	private static bool lastEnable=false;

	public void OnSetDefaultPosition()	
	{
		bool isCurrentResolution = Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght;
		// Outside the inclusive width bounds the slider is disabled; inside them it is turned back
		// on only if the last requested state was enabled.
		if(!isCurrentResolution)
		{
			enabled = false;
		}
		else
		{
			if(lastEnable)
			{
				enabled = true;
				Repaint ();
			}
		}
	}

	public void OnInitHorizontalScroolBar(HorizontalScroolBarData horizontalScroolBarData)
	{
		SetCenterPosition(horizontalScroolBarData.rectDestination, horizontalScroolBarData.currentValue, horizontalScroolBarData.minValue, horizontalScroolBarData.maxValue, horizontalScroolBarData.functionOnChangeValue); 
	}
	
	public void OnSetHorizntalScrollBar(bool state)
	{
		// Stored before the width check so a request made at an unsupported width can still be
		// restored later by OnSetDefaultPosition.
		lastEnable = state;
		bool isCurrentResolution = Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght;
		if(!isCurrentResolution)
		{
			enabled = false;
			return;
		}
		enabled = state;
	}
	/// <summary>
	/// Рисуем горизонтальный скролл.
	/// </summary>
	void OnGUI () {

		if(horizontalSliderTexture2D!=null)
		{
			GUI.DrawTexture(rectPosition, horizontalSliderTexture2D, ScaleMode.StretchToFill, true);

			currentValue = GUI.HorizontalSlider(rectPosition, currentValue, minValue, maxValue, horizontalSlider, horizontalSliderThumb);
			// Fires only on a change; because SetCenterPosition seeds lastScrollValue with the
			// initial value, setting up the slider does not trigger the callback.
			if(lastScrollValue!=currentValue)
			{
				lastScrollValue = currentValue;
				if(functionOnChangeValue!=null)
				{
					functionOnChangeValue(currentValue);
				}
			}
		}
	}

	void Start () {
		rectPosition = new Rect();
		horizontalSliderThumb = new GUIStyle();
		Repaint ();
	}
	/// <summary>
	/// Установить значение текущего родительского объекта.
	/// </summary>
	/// <param name="rectDestination">Прямоугольник родительского объкта.</param>
	public void SetCenterPosition(Rect rectDestination, float currentValue, float minValue, float maxValue, ChangeValueHandler functionOnChangeValue)
	{
		if(horizontalSliderThumb==null)//если мы вызываем функцию из OnInit функции, то эти компоненты ещё не
			//проинициализированы объектом OnGUI
		{
			Start();//поэтому вызываем старт из только что запущенного под меню
		}

		this.currentValue = currentValue;
		this.lastScrollValue = currentValue;
		this.functionOnChangeValue=functionOnChangeValue;
		this.minValue = minValue;
		this.maxValue = maxValue;

		userWidth = rectDestination.width;

		// Rounds to the nearest tile count: width 200, ends 20 each, center 30 gives 160/30 =
		// 5.33, so 5 center pieces.
		viewCountCenterTexture = (int)Mathf.Round((userWidth - leftPieceOfTexture.width - rightPieceOfTexture.width) / centerPieceOfTexture.width);

		if(horizontalSliderTexture2D!=null)
		{
			Destroy(horizontalSliderTexture2D);
		}
		horizontalSliderTexture2D = GenerateTextureHorizontalSlider(viewCountCenterTexture);
		float _delta = userWidth - (viewCountCenterTexture * centerPieceOfTexture.width + leftPieceOfTexture.width + rightPieceOfTexture.width);

		// _delta cancels out, so realWidth is exactly the stitched width: 5*30 + 20 + 20 = 190 in
		// the example above.
		realWidth = userWidth - _delta;

		rectPosition.width = realWidth;

		// Centers the narrower or wider track in the destination: (200 - 190) / 2 puts it 5 pixels
		// in.
		x=rectDestination.x + (rectDestination.width-realWidth)/2;

		y=rectDestination.y + (rectDestination.height-height)/2;

		rectPosition.x = x;
		rectPosition.y = y;
	}

	/// <summary>
	/// Обновить компонент скроллка.
	/// </summary>
	public void Repaint () {
		horizontalSliderThumb.active.background = icoBallActive;
		horizontalSliderThumb.normal.background = icoBall;
		horizontalSliderThumb.fixedWidth = icoBall.width;
		horizontalSliderThumb.fixedHeight = icoBall.height;

		height = centerPieceOfTexture.height;

		viewCountCenterTexture = (int)Mathf.Round((userWidth - leftPieceOfTexture.width - rightPieceOfTexture.width) / centerPieceOfTexture.width);

		if(horizontalSliderTexture2D!=null)
		{
			Destroy(horizontalSliderTexture2D);
		}
		horizontalSliderTexture2D = GenerateTextureHorizontalSlider(viewCountCenterTexture);
		float _delta = userWidth - (viewCountCenterTexture * centerPieceOfTexture.width + leftPieceOfTexture.width + rightPieceOfTexture.width);
		
		realWidth = userWidth - _delta;

		// Reuses the stored x and y, so only SetCenterPosition moves the track; Repaint refreshes
		// size and textures.
		rectPosition.x = x;
		rectPosition.y = y;

		rectPosition.width = realWidth;
		rectPosition.height = height;
	}
	/// <summary>
	/// создаём экземпляр текстуры горизонтального скрола.
	/// </summary>
	Texture2D GenerateTextureHorizontalSlider(int countCenterPieceOfTexture)
	{
		// Width sums both end pieces and every center piece; height is the rounded center-piece
		// height.
		int totalWidth = leftPieceOfTexture.width + rightPieceOfTexture.width + centerPieceOfTexture.width * countCenterPieceOfTexture;
		
		Texture2D _horizontalSliderTexture2D = new Texture2D(totalWidth,
		                                                     (int)Mathf.Round(height), TextureFormat.RGBA32, false, false);

		int x = 0;
		int y = 0;
		// x is passed by reference and each call advances it by the piece's width, laying pieces
		// left to right along row 0.
		DrawPixels( ref x, y, _horizontalSliderTexture2D, leftPieceOfTexture );
		for(int i=0; i<countCenterPieceOfTexture;i++)
		{
			DrawPixels( ref x, y, _horizontalSliderTexture2D, centerPieceOfTexture );
		}
		DrawPixels( ref x, y, _horizontalSliderTexture2D, rightPieceOfTexture );
		
		_horizontalSliderTexture2D.wrapMode = TextureWrapMode.Clamp;
		_horizontalSliderTexture2D.filterMode = FilterMode.Point;
		_horizontalSliderTexture2D.anisoLevel = 9;
		// Apply uploads the SetPixel writes so the texture shows them when drawn.
		_horizontalSliderTexture2D.Apply();

		return _horizontalSliderTexture2D;
	}
	/// <summary>
	/// динамическое создание картинки
	/// </summary>
	void DrawPixels(ref int argx, int argy, Texture2D targetTexture, Texture2D pieceTexture)
	{
		int width = pieceTexture.width;
		int height = pieceTexture.height;
		
		for (int y=0; y<height; y ++)
		{
			for (int x=0; x<width; x ++)
			{
				Color pixelColor = pieceTexture.GetPixel(x, y);
				
				targetTexture.SetPixel(argx  + x, argy  + y, pixelColor);
			}
		}
		argx += pieceTexture.width;
	}
	
}
