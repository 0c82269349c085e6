using UnityEngine;

/// <summary>
/// String table for one screen width range. Only an instance whose range matches becomes the static
/// langugesStrings and pushes its texts to Controllers.
/// </summary>
public class LangugesStrings : MonoBehaviour {
	public float minHorizontalLenght;

	public float maxHorizontalLenght;
	public string resolutionComment = "__x__";
	/// <summary>
	/// Выбранный язык.
	/// </summary>
	public static string selectLanguage;
	/// <summary>
	/// Язык по умолчанию.
	/// </summary>
	public string languageDefault="En";
	/// <summary>
	/// Список доступных имен языков через запятую
	/// </summary>
	public string AvailableLanguges;
	
	public Font font;
	
	[System.Serializable]
	public class Language
	{
		public string LanguageName;
		public Texture2D IconCountryFlag;
		public Texture2D ActiveCountryFlag;
	}
	
	[System.Serializable]
	public class Dictionary
	{
		public string specialName;//для кнопки рассширение магазина этот параметр равен этапам
		public string LanguageName;//для кнопки рассширение магазина этот параметр равен языкам.
		public string text;
		public Texture2D icon;
		public Rect position = new Rect(0, 0, 30, 30);
	}
	
	[System.Serializable]
	public class IDs
	{
		public string ID;
		public Dictionary[] dictionary;
	}
	
	public Language[] languages;
	public IDs[] StringsID;
	
	public static LangugesStrings langugesStrings;
	
	public struct ShortData
	{
		public string ID;
		public string languageName;
		public Texture2D icon;
		public string text;
		public Font font;
		public Rect position;
	}

	/// <summary>
	/// При подключении врозни.
	/// </summary>
	public void OnSetDefaultPosition()	
	{
		// Reapplies the shared selectLanguage to this instance.
		SetLanguage(selectLanguage);
	}
	/// <summary>
	/// Нужно связаться с контроллерами.
	/// </summary>
	/// <param name="shortData">Объект данных подлежащий обработке.</param>
	private void SendSetLanguage(ShortData shortData)
	{
		Controllers.SetLanguage(shortData);
	}
	/// <summary>
	/// Нужно связаться с контроллерами.
	/// </summary>
	/// <param name="shortData">Объект данных подлежащий обработке.</param>
	private void SendSetLanguageIdNameIcon(ShortData shortData)
	{
		Controllers.SetLanguageIdNameIcon(shortData);
	}
	/// <summary>
	/// Проверить соответсвуют ли размер вью для этого контроллера.
	/// </summary>
	/// <returns><c>true</c>, if current resolution was ised, <c>false</c> otherwise.</returns>
	private bool IsCurrentResolution()
	{
		return Screen.width >= minHorizontalLenght && Screen.width <= maxHorizontalLenght;
	}

    private void Awake()
    {
		if(IsCurrentResolution())
			langugesStrings = this; 
    }

	void Start()
	{
		if(IsCurrentResolution())
		{
			// Every in-range Start resets the shared selection to this instance's default.
			selectLanguage = languageDefault;
			SetLanguage(selectLanguage);
		}
	}
	/// <summary>
	/// Установить язык языка из списка языков.
	/// </summary>
	/// <param name="languageName">Имя языка.</param>
	public void SetLanguage(string languageName)
	{
		if(!IsCurrentResolution())
		{
			return;
		}

		// Whichever in-range instance set a language last becomes the static one used by
		// StaticSetLanguage.
		langugesStrings = this; 
		selectLanguage = languageName;
		
		// Sends one entry per ID that has a text for this language; IDs with no such entry send
		// nothing.
		foreach(IDs ids in StringsID)
		{
			foreach(Dictionary dict in ids.dictionary)
			{
				if(dict.LanguageName==languageName)
				{
					ShortData shortData;
					shortData.ID = ids.ID;
					shortData.languageName = languageName;
					shortData.icon = dict.icon;
					shortData.font = font;
					shortData.text = dict.text;
					shortData.position = dict.position;
					
					SendSetLanguageIdNameIcon(shortData);
				}
			}
		}
		
		// Only the first matching language is sent, and its ID is its array index as text, not an
		// ID from StringsID.
		for (int count=languages.Length, i=0;i< count;i++) 
		{
			if(languages[i].LanguageName==languageName)
			{
				ShortData shortData;
				shortData.ID = i.ToString();
				shortData.languageName = languageName;
				shortData.icon = languages[i].IconCountryFlag;
				shortData.font = this.font;
				shortData.text = languageName;
				shortData.position = new Rect(0, 0, 0, 0);
				
				SendSetLanguage(shortData);
				
				break;
			}
		}
	}
	/// <summary>
	/// Статический вызов item.
	/// </summary>
	/// <param name="languageName">Language name.</param>
	public static void StaticSetLanguage(string languageName)
	{
		// langugesStrings stays null until an in-range instance has run Awake or SetLanguage.
		langugesStrings.SetLanguage(languageName);
	}
}
