using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings panel: resolution and quality dropdowns and a fullscreen toggle. A change is written to
/// the current settings, which are then applied and saved.
/// </summary>
public class GraphicsSettingsUI : SettingsUIManager
{
    [SerializeField] private TMP_Dropdown resolutionDropdown;
    [SerializeField] private TMP_Dropdown qualityDropdown;
    [SerializeField] private Toggle fullscreenToggle;

    private void Start()
    {
        resolutionDropdown.onValueChanged.AddListener(ChangeResolution);
        qualityDropdown.onValueChanged.AddListener(ChangeQuality);
        fullscreenToggle.onValueChanged.AddListener(ChangeFullscreen);
        OnSettingsChanged(CurrentSettings);
    }

    /// <summary>
    /// Fills the controls from the screen, the quality levels and the settings; nothing is saved
    /// meanwhile.
    /// </summary>
    protected override void OnSettingsChanged(GameSettings newSettings)
    {
        isLoading = true;
        newSettings.resolutions = Screen.resolutions;
        List<string> resolutionNames = new List<string>();
        foreach (Resolution resolution in newSettings.resolutions)
        {
            resolutionNames.Add(resolution.width + " x " + resolution.height);
        }
        resolutionDropdown.ClearOptions();
        resolutionDropdown.AddOptions(resolutionNames);
        resolutionDropdown.value = newSettings.resolutionIndex;
        qualityDropdown.ClearOptions();
        qualityDropdown.AddOptions(new List<string>(QualitySettings.names));
        qualityDropdown.value = newSettings.qualityLevel;
        fullscreenToggle.isOn = newSettings.fullscreen;
        isLoading = false;
    }

    private void ChangeResolution(int index)
    {
        CurrentSettings.resolutionIndex = index;
        SaveSettings();
    }

    private void ChangeQuality(int level)
    {
        CurrentSettings.qualityLevel = level;
        SaveSettings();
    }

    private void ChangeFullscreen(bool fullscreen)
    {
        CurrentSettings.fullscreen = fullscreen;
        SaveSettings();
    }
}
