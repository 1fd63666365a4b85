using UnityEngine;

/// <summary>
/// Applies a time-of-day preset: its skybox, then an environment lighting update.
/// </summary>
public class DayCycleChanger : MonoBehaviour
{
    public static DayCycleChanger Instance { get; private set; }
    [SerializeField] private Material[] skyboxes;

    private void Awake()
    {
        Instance = this;
    }

    public void ChangeTime(int preset)
    {
        RenderSettings.skybox = skyboxes[preset];
        DynamicGI.UpdateEnvironment();
    }
}
