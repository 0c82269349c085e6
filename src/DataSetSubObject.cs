using UnityEngine;

/// <summary>
/// Данные о смене материала у части модели: кто прислал, какая часть, новый и прежний материал.
/// </summary>
public class DataSetSubObject
{
	/// <summary>
	/// Typed as object, so any class can report the change.
	/// </summary>
	public object sender;
	public GameObject go;
	public Material newMaterial;
	public Material lastMaterial;
	public int IDnewMaterial;
	public int IDlastMaterial;
}
