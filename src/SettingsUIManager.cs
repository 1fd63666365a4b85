/*
 * Base class for settings screens. It reaches the shared SettingsManager, listens to its change
 * event while enabled, and sends CurrentSettings back through UpdateSettings. While isLoading is
 * true, SaveSettings does nothing.
 */
using UnityEngine;

public abstract class SettingsUIManager : MonoBehaviour
{
    protected SettingsManager SettingsManager => SettingsManager.Instance;
    protected GameSettings CurrentSettings => SettingsManager.CurrentSettings;
    protected bool isLoading;

    protected virtual void OnEnable()
    {
        // If no manager exists at enable time, the subscription is skipped and not retried later.
        if (SettingsManager.Instance != null)
        {
            SettingsManager.OnSettingsChanged += OnSettingsChanged;
        }
    }

    protected virtual void OnDisable()
    {
        if (SettingsManager.Instance != null)
        {
            SettingsManager.OnSettingsChanged -= OnSettingsChanged;
        }
    }

    protected virtual void OnSettingsChanged(GameSettings newSettings)
    {
        // Переопределите в дочерних классах при необходимости
        // Например, обновление UI-элементов
    }

    protected void SaveSettings()
    {
        if (!isLoading)
        {
            // This passes the same object that is already current, so the call applies, saves and
            // notifies every listener, this one included.
            SettingsManager.UpdateSettings(CurrentSettings);
        }
    }
}
