/*
 * Plays basicSound on the first-person camera's audio source when rain stops or winter ends, and
 * stops it when winter starts.
 */
using UnityEngine;

public class BasicSound : MonoBehaviour {

    public AudioSource audioSourceFPCCamera;
    public AudioClip basicSound;
    public float volume = 0.05f;
    

    /// <summary>
    /// Turning rain on does nothing here.
    /// </summary>
    public void OnSetRain(bool state)
    {
     if (!state)
        {
            // The early return keeps repeated calls from restarting a clip that is already
            // playing.
            if (audioSourceFPCCamera.clip == basicSound && audioSourceFPCCamera.isPlaying)
                return;

            audioSourceFPCCamera.volume = volume;
            audioSourceFPCCamera.clip = basicSound;
            audioSourceFPCCamera.Play();
        }
        
    }

    public void OnIsWinter(bool state)
    {
        if (state)
        {
            
            // Only stops the source when it is playing basicSound, so another clip on the shared
            // source keeps playing.
            if (audioSourceFPCCamera.clip == basicSound && audioSourceFPCCamera.isPlaying)
                audioSourceFPCCamera.Stop();
        }
        else
        {                
            if (audioSourceFPCCamera.clip == basicSound && audioSourceFPCCamera.isPlaying)
                return;

            audioSourceFPCCamera.volume = volume;
            audioSourceFPCCamera.clip = basicSound;
            audioSourceFPCCamera.Play();
        }
    }
}
