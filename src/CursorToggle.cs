using UnityEngine;

/// <summary>
/// Locks and hides, or frees and shows, the cursor.
/// </summary>
public class CursorToggle : MonoBehaviour
{
    public static CursorToggle Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void SetLockedCursor()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void SetUnlockedCursor()
    {
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }
}
