/*
 * Turns the particle emitter, its renderer and this component on or off together.
 */
using UnityEngine;

public class Rain : MonoBehaviour
{
    public void SetRain(bool state)
    {
        GetComponent<ParticleEmitter>().enabled = state;
        GetComponent<ParticleRenderer>().enabled = state;

        enabled = state;
    }
}
