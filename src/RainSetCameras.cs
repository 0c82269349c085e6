/*
 * Sends rain to one of two Rain effects: the animated camera's while camera animation is active,
 * otherwise the first-person camera's, and keeps the other one off.
 */
using UnityEngine;

public class RainSetCameras : MonoBehaviour
{
    public Rain rainAnimateCamera;
    public Rain rainFPCCamera;

    public bool rainState = false;
    public bool cameraAnimateState = false;


    public void OnSetAnimateCamera(bool state)
    {
        cameraAnimateState = state;
        // Reapplies the stored rain state so rain moves to whichever camera is now active.
        OnSetRain(rainState);     
    }

    public void OnSetRain(bool state)
    {
     
        // Turning rain off while it is already off does nothing, so a camera switch without rain
        // leaves both effects alone.
        if (!rainState && !state)
            return;
        rainState = state;

        if(cameraAnimateState)
        {            
            rainAnimateCamera.SetRain(state);
            rainFPCCamera.SetRain (false);
        }
        else
        {
            if (state)
            {
                rainFPCCamera.SetRain(state);
                rainAnimateCamera.SetRain(!state);
            }
            else
            {                
                rainFPCCamera.SetRain (false);
                rainAnimateCamera.SetRain (false);
            }
        }

    }
   
}
