// Stand-ins for outside code that src/ uses: the ad service (AdvertisementManager), Unity Standard Assets'
// Water and the wire-frame asset (SharpScriptWireFrameLineRenderer). Plain components; the ad service only
// records and prints what it was asked.
using UnityEngine;

public class AdvertisementManager : MonoBehaviour
{
    public bool adsDisabled;
    public bool adsShown;

    public void Disable() { adsDisabled = true; adsShown = false; Debug.Log("Advertisement: disabled"); }

    public void ShowAdvertisement()
    {
        if (adsDisabled) return;
        adsShown = true;
        Debug.Log("Advertisement: shown");
    }
}

public class Water : MonoBehaviour { }

public class SharpScriptWireFrameLineRenderer : MonoBehaviour { }
