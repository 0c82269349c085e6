/*
 * Draws optional left and right arrow textures in OnGUI, each centered on a point given to its
 * SetPosition method; Start sizes both rectangles to their textures' pixel sizes.
 */
using UnityEngine;

public class Arrows : MonoBehaviour {

	public Texture2D leftArrow;
	public Texture2D rightArrow;

	public Rect rectLeftArrow;
	public Rect rectRightArrow;

	public bool showLeft;
	public bool showRight;

	void Start () {
		rectLeftArrow.width = leftArrow.width;
		rectLeftArrow.height = leftArrow.height;
		rectRightArrow.width = rightArrow.width;
		rectRightArrow.height = rightArrow.height;
	}

	public void SetPositionLeft(float x, float y)
	{
		// Half-size offsets center the arrow: a 64-pixel-wide texture at x 100 starts at 68.
		rectLeftArrow.x = x - leftArrow.width/2f;
		rectLeftArrow.y = y - leftArrow.height/2f;
	}

	public void SetPositionRight(float x, float y)
	{
		rectRightArrow.x = x - rightArrow.width/2f;
		rectRightArrow.y = y - rightArrow.height/2f;
	}

	void OnGUI()
	{
		if(showLeft)
		{
			GUI.DrawTexture(rectLeftArrow, leftArrow);
		}
		if(showRight)
		{
			GUI.DrawTexture(rectRightArrow, rightArrow);
		}
	}
}
