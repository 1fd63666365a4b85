using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Something the player can use with E. While the interaction runs the player is stunned.
/// </summary>
public class Interactable : MonoBehaviour
{
    public bool EnableInteracting;
    public bool IsInteracting { get; set; }
    public UnityEvent OnInteract;

    public void TryInteract()
    {
        if (!EnableInteracting) return;
        IsInteracting = true;
        FindObjectOfType<PlayerStunManager>().RequestStun();
        OnInteract.Invoke();
    }

    protected void StopInteracting()
    {
        IsInteracting = false;
        FindObjectOfType<PlayerStunManager>().RequestRemoveStun();
    }
}
