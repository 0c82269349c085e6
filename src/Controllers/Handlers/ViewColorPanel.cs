using UnityEngine;

/// <summary>
/// Панель цветов: та же панель текстур, но образцы сделаны из цветов инспектора.
/// </summary>
public class ViewColorPanel : ViewTexturesPanel
{
	public Color32[] colors;
	public int sizeColorTexture = 64;

	void Awake()
	{
		texture2DArray = CreateTextureArray(sizeColorTexture, sizeColorTexture, colors);
		for (int i = 0; i < texture2DArray.Length; i++)
		{
			texture2DArray[i].name = "Color" + i;
		}
	}
}
