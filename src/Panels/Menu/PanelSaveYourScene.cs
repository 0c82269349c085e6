using UnityEngine;

public class PanelSaveYourScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// OnGUI draws nothing, so this panel shows no controls at all.
    /// </summary>
    void OnGUI()
    {

    }
}
