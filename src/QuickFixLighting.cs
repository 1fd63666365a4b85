/*
 * At start, sets ambient lighting to the skybox when one is assigned and refreshes the environment
 * lighting. It refreshes again 0.1 seconds later and sets a global light-intensity shader value to
 * 1.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class QuickFixLighting : MonoBehaviour
{
    void Start()
    {
        if (RenderSettings.skybox != null)
        {
            RenderSettings.ambientMode = AmbientMode.Skybox;
            DynamicGI.UpdateEnvironment();
        }

        Invoke(nameof(FinalLightingUpdate), 0.1f);
    }

    void FinalLightingUpdate()
    {
        DynamicGI.UpdateEnvironment();
        Shader.SetGlobalFloat("_GlobalLightIntensity", 1f);
    }
}
