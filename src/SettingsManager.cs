/*
 * Keeps one persistent settings instance. It reads game settings as JSON from a file in the
 * persistent data folder, applies resolution, quality level and fullscreen to the engine, and
 * writes the settings back. Awake sets the file path before calling LoadSettings, so loading and
 * saving have a path to use. UpdateSettings applies, saves and then notifies listeners, in that
 * order.
 */
using System;
using System.IO;
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager Instance { get; private set; }
    public GameSettings CurrentSettings { get; private set; }

    public event Action<GameSettings> OnSettingsChanged;

    private string filePath;

    private void Awake()
    {
        // A second copy destroys its own object and stops, so it never replaces Instance or
        // touches the file.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);

        filePath = Path.Combine(Application.persistentDataPath, "settings.dat");
        LoadSettings();
    }

    public void LoadSettings()
    {
        try
        {
            if (File.Exists(filePath))
            {
                string json = File.ReadAllText(filePath);
                CurrentSettings = JsonUtility.FromJson<GameSettings>(json);
                // If parsing yields null, defaults are used instead.
                if (CurrentSettings == null)
                {
                    CurrentSettings = new GameSettings();
                }
                Debug.Log("Settings loaded successfully");
            }
            else
            {
                CurrentSettings = new GameSettings();
                // With no file, the defaults are written out at once, so the next load finds a
                // file.
                SaveSettings();
                Debug.Log("Created new settings file");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to load settings: " + e.Message);
            CurrentSettings = new GameSettings();
        }

        // Settings are applied on every path, including the failure path.
        ApplySettings(CurrentSettings);
    }

    public void SaveSettings()
    {
        try
        {
            File.WriteAllText(filePath, JsonUtility.ToJson(CurrentSettings));
            Debug.Log("Settings saved successfully");
        }
        catch (Exception e)
        {
            Debug.LogError("Failed to save settings: " + e.Message);
        }
    }

    public void UpdateSettings(GameSettings newSettings)
    {
        CurrentSettings = newSettings;
        ApplySettings(CurrentSettings);
        SaveSettings();
        OnSettingsChanged?.Invoke(CurrentSettings);
    }

    public void ApplySettings(GameSettings settings)
    {
        // Разрешение
        if (settings.resolutions != null && settings.resolutionIndex >= 0 && settings.resolutionIndex < settings.resolutions.Length)
        {
            Resolution res = settings.resolutions[settings.resolutionIndex];
            Screen.SetResolution(res.width, res.height, settings.fullscreen);
        }

        // Уровень качества
        QualitySettings.SetQualityLevel(settings.qualityLevel);

        // Полноэкранный режим
        Screen.fullScreen = settings.fullscreen;
    }
}
