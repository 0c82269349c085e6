/*
 * Switches the legacy particle emitter, particle renderer and this component together, and records
 * the state in a static flag shared by every Snow instance.
 */
using UnityEngine;

public class Snow : MonoBehaviour
{
    public static bool isCurrentActive = false;


    public void OnSetSnow(bool state)
    {
        GetComponent<ParticleEmitter>().enabled = state;
        GetComponent<ParticleRenderer>().enabled = state;
        
        isCurrentActive = state;
        enabled = state;
    }  
}
