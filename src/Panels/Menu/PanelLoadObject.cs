using UnityEngine;
using System.IO;

/// <summary>
/// Панель выбора файла FBX для загрузки
/// </summary>
[ExecuteInEditMode]
public class PanelLoadObject: MonoBehaviour
{
    #region VARIABLES
    [HideInInspector]
    public Rect rectBox;
    [HideInInspector] 
    public Rect rectLabel;
    [HideInInspector]
    public Rect rectEdit;
    [HideInInspector]
    public Rect rectArea;
	
	/// <summary>
	/// текущий путь к открытой папке
	/// </summary>
	[HideInInspector]
	public string _pathtextFieldString = string.Empty;
	
	/// <summary>
	/// размер иконки кнопки
	/// </summary>
	private float IconSize = 64.0f;
	
	/// <summary>
	/// можно ли создать объект для вставки
	/// </summary>
	private bool _isCanSpawn;
	
	/// <summary>
	/// объект для загрузки
	/// </summary>
	private GameObject _loaderGO;
	
	/// <summary>
    /// Transform главной камеры
    /// </summary>
	public Transform iserCameraTransform;
	#endregion // VARIABLES
	
	#region UNITY callbacks
	void Start()
	{
    }
	
	void Update()
	{
		// Matches ".fbx" anywhere in the path, ignoring case. Spawn can therefore be enabled for a
		// path whose real extension differs, and GoLoadObjects then spawns nothing.
		_isCanSpawn = _pathtextFieldString.IndexOf(".fbx", System.StringComparison.OrdinalIgnoreCase) > -1;
	}
	
	void OnGUI()
	{
		GUI.Box(rectBox, string.Empty);
        GUI.Label(rectLabel, "Path:");
        _pathtextFieldString = GUI.TextField(rectEdit, _pathtextFieldString);
		GUILayout.BeginArea(rectArea);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Open", GUILayout.Width(IconSize), GUILayout.Height(IconSize)))
		{	
		}

		GUI.enabled = _isCanSpawn;
		if(GUILayout.Button("Spawn", GUILayout.Width(IconSize), GUILayout.Height(IconSize)))
		{
			GoLoadObjects();
		}
		// GUI.enabled is global GUI state, so it must be reset here or Cancel would also be greyed
		// out.
		GUI.enabled = true;
		
		GUILayout.Button("Cancel", GUILayout.Width(IconSize), GUILayout.Height(IconSize));

		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	#endregion // UNITY callbacks
	#region MY METHODS
	//возвращает размер пространства на Тулбаре для заданного количества элементов
	float GetSumSizeSpace(int countElements)
	{
		// Icons plus a 4-pixel gap before, between and after them: 3 icons give 64*3 + 4*4 = 208.
		return IconSize * countElements + (countElements + 1) * 4;
	}
	
	string GetPreviousPathDirectory(string path)
	{
		// Only backslashes count as separators. A path with none, or with just one like "C:\x",
		// yields "Disks:".
		int lastIndexFolder = path.LastIndexOf("\\");
		if(lastIndexFolder > -1)
		{
			path = path.Substring(0, lastIndexFolder);
			if(path.LastIndexOf("\\") < 0)
			{
				return "Disks:";
			}
		}
		else
		{
			return "Disks:";
		}
		
       return path;
	}
	
	// Загружает объекты формата Fbx
	void GoLoadObjects()
	{
		// iserCameraTransform must be assigned before Spawn is pressed.
		Vector3 posCam = iserCameraTransform.position;
            // определение типа файла
			switch (Path.GetExtension(_pathtextFieldString).ToLower())
			{
				case ".fbx": // FBX объект
					System.Console.WriteLine("fbx object");
					_loaderGO = new GameObject(Path.GetFileNameWithoutExtension(_pathtextFieldString));
					_loaderGO.AddComponent("FBX");
					FBX fbx = _loaderGO.GetComponent<FBX>();
					fbx.objPath = _pathtextFieldString;
					fbx.userMainCamera = iserCameraTransform.camera;
					// Позиция впереди пользователя по центру горизонтали и на уровне пола
					_loaderGO.transform.position = new Vector3(posCam.x, posCam.y - 1.907f, posCam.z + 15);
					break;
			}
	}
	#endregion // MY METHODS
}
