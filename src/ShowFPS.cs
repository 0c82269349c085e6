/*
 * Shows the current, minimum and maximum frame rate as three labels, sampled every timeUpdate
 * seconds from Unity's smoothed frame time.
 */
using UnityEngine;
using System;

public class ShowFPS : MonoBehaviour {
    
	public GUIStyle labelStyle;    		//Style labels

    //Rectangle FPS
	public Rect rect_fps = new Rect(0, 0, 100, 30);
	public Rect rect_minfps = new Rect(0, 30, 100, 30);
	public Rect rect_maxfps = new Rect(0, 60, 100, 30);

	private float fps = 0;
	private string strFPS;
	
	//Values to follow FPS 
	private string strMinFPS;
	/// <summary>
	/// The extreme starting values make the first sample set both the minimum and the maximum.
	/// </summary>
	private float minFPS = 100000f;
	private string strMaxFPS;
	private float maxFPS = -100000f;

    private float lastTime;
    public float timeUpdate = 0.3f;
    
 	void Update () 
    {
        lastTime +=Time.deltaTime;
        
        if(lastTime > timeUpdate)
        {
            lastTime = 0;
            
    		// For example, a smoothDeltaTime of 0.02 gives 50.0.
    		fps = 1/Time.smoothDeltaTime;
            strFPS = fps.ToString("0.0");
            
    		//Verify FPS
    		if(minFPS > fps)
    		{  			
    			minFPS = fps;
    			strMinFPS =  fps.ToString("0.0");
    		}
    	
    		if(maxFPS < fps)
    		{
    			maxFPS = fps;
    			strMaxFPS = fps.ToString("0.0");
    		}
        }

	}
	

	void OnGUI()
	{	
		//Draw data in the OnGui
		if (Event.current.type.Equals(EventType.Repaint))
		{ 		

    		//Draw FPS
    		GUI.Label(rect_fps, strFPS, labelStyle);
		
    		//Draw FPS Min
    		GUI.Label(rect_minfps, strMinFPS, labelStyle);		
    	
    		//Draw FPS Max
    		GUI.Label(rect_maxfps, strMaxFPS, labelStyle);
		}
	}
}
