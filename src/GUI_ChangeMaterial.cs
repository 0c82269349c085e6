/*
 * Swaps the materials on listed objects between recorded defaults and configured replacement sets.
 * Awake records the defaults: for singleObjects from each object's own renderer, and for
 * rootObjects from each child MeshRenderer into a dictionary. The static SetDefaultOrNewMaterial
 * then applies one direction to every GUI_ChangeMaterial that FindObjectsOfType returns.
 * ExecuteInEditMode makes these methods run in the editor as well.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class GUI_ChangeMaterial : MonoBehaviour
{
	
	[System.Serializable]
	public class GroupMaterials
	{
		public GameObject gameObject;
		public Material[] 	defaultMaterial;
		public Material[] 	newMaterials;
	}
	
	public GroupMaterials[] singleObjects;
	public GroupMaterials[] rootObjects;

	/// <summary>
	/// Keyed by the child renderers found in Awake; SetDefaultMaterials looks up each child found
	/// at call time, so a renderer added after Awake has no entry and the lookup throws.
	/// </summary>
	private Dictionary<MeshRenderer, Material[]> childrenDefaultMaterials = new Dictionary<MeshRenderer, Material[]>();

	void Awake ()
	{
		foreach (GroupMaterials oneObject in singleObjects)
		{
			MeshRenderer meshRenderer = oneObject.gameObject.GetComponent<MeshRenderer>();
        	oneObject.defaultMaterial = meshRenderer.materials;
		}
		
		foreach (GroupMaterials oneObject in rootObjects)
		{
			MeshRenderer[] meshRenderers = oneObject.gameObject.GetComponentsInChildren<MeshRenderer>();
			
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
        		oneObject.defaultMaterial = meshRenderer.materials;
        		childrenDefaultMaterials[meshRenderer] = meshRenderer.materials;
			}
		}		
	}
	
	static public void SetDefaultOrNewMaterial(bool state)
	{
		// Only instances returned by FindObjectsOfType are switched.
		Object[] changeMaterials = FindObjectsOfType(typeof(GUI_ChangeMaterial));
		
		foreach (Object obj in changeMaterials)
		{
			GUI_ChangeMaterial changeMaterial = obj as GUI_ChangeMaterial;
			
			if (state)
				changeMaterial.SetNewMaterials();
			else
				changeMaterial.SetDefaultMaterials();
		}
	}
	
    public void SetDefaultMaterials()
    {
		foreach (GroupMaterials oneObject in singleObjects)
		{
			MeshRenderer meshRenderer = oneObject.gameObject.GetComponent<MeshRenderer>();
        	meshRenderer.materials = oneObject.defaultMaterial;
		}
		
		foreach (GroupMaterials oneObject in rootObjects)
		{
			MeshRenderer[] meshRenderers = oneObject.gameObject.GetComponentsInChildren<MeshRenderer>();
			
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
        		meshRenderer.materials = childrenDefaultMaterials[meshRenderer];
			}
		}
    }
        
    public void SetNewMaterials()
    {
		foreach (GroupMaterials oneObject in singleObjects)
		{
			MeshRenderer meshRenderer = oneObject.gameObject.GetComponent<MeshRenderer>();
        	meshRenderer.materials = oneObject.newMaterials;
		}
		
		foreach (GroupMaterials oneObject in rootObjects)
		{
			MeshRenderer[] meshRenderers = oneObject.gameObject.GetComponentsInChildren<MeshRenderer>();
			
			foreach (MeshRenderer meshRenderer in meshRenderers)
			{
        		// Every child renderer under a root gets the same newMaterials array.
        		meshRenderer.materials = oneObject.newMaterials;
			}
		}
    }
}
