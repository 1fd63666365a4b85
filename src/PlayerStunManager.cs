/*
 * Turns movement off on the linked player controller while stunned and back on when the stun is
 * removed. Requests overwrite one flag, so they do not stack.
 */
using UnityEngine;

public class PlayerStunManager : MonoBehaviour
{
    [SerializeField] private PlayerController controller;
    private bool stunned = false;

    public void RequestStun()
    {
        stunned = true;
        UpdateMovementState();
        Debug.Log($"Stun requested.");
    }

    public void RequestRemoveStun()
    {
        stunned = false;
        UpdateMovementState();
        Debug.Log($"UnStun requested.");
    }

    void UpdateMovementState()
    {
        controller.EnableMoving = !stunned;
    }
}
