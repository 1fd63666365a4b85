/*
 * Runs the intro story panel. On Start it unlocks the cursor and schedules EndHistory after
 * endTime seconds. EndHistory notifies listeners, locks the cursor again, toggles look input,
 * opens the diary at double page 1, enables movement, starts the ambient music and hides the panel
 * one second later.
 */
using UnityEngine;


public class StartGameTitles : MonoBehaviour
{
    [SerializeField]
    private GameObject historyPanel;
    [SerializeField]
    private PlayerController playerController;
    [SerializeField]
    private float endTime = 55f;
    [SerializeField]
    private Diary diary;
    [SerializeField]
    private AudioSource ambientMusic;
    private void Start()
    {
        CursorToggle.Instance.SetUnlockedCursor();
        Invoke("EndHistory", endTime);
    }

    public void EndHistory()
    {
        OnEndStartPanel?.Invoke();
        // The panel is hidden one second after the event fires rather than at once.
        Invoke("DestroyPanel", 1f);
        CursorToggle.Instance.SetLockedCursor();
        InputManager._instance.ToggleLookFlag();
        diary.OpenDoublePage(1);
        playerController.EnableMoving = true;
        ambientMusic.Play();
    }


    private void DestroyPanel()
    {
        historyPanel.SetActive(false);
    }

    public event System.Action OnEndStartPanel;
}
