using System;
using UnityEngine;

/// <summary>
/// The saved settings. A resolution index of -1 leaves the resolution as it is.
/// </summary>
[Serializable]
public class GameSettings
{
    public Resolution[] resolutions;
    public int resolutionIndex = -1;
    public bool fullscreen = true;
    public int qualityLevel = 2;
}
