/*
 * Shows or hides every renderer under this object and keeps the choice in a shared static flag.
 */
using UnityEngine;

public class HelpScreen : MonoBehaviour
{
    public static bool isCurrentActive = false;


    public void OnSetHelpSpheres(bool state)
    {
        foreach (Renderer sphere in GetComponentsInChildren<Renderer>())
            sphere.enabled = state;

        isCurrentActive = state;
    }
}
