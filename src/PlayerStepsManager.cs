/*
 * Plays footstep sounds while the player controller reports movement, on a timer whose interval
 * depends on the moving state. State 2 uses the run interval and any other nonzero state uses the
 * walk interval. State 0 or disabled movement resets the timer. Each step raycasts down for a
 * Floor component and plays the clip for its type, falling back to grass.
 */
using UnityEngine;

public class PlayerStepsManager : MonoBehaviour
{
    [SerializeField] private PlayerController playerController;
    [SerializeField] private AudioClip grassStepSound;
    [SerializeField] private AudioClip stoneStepSound;
    [SerializeField] private AudioClip woodStepSound;

    [SerializeField] private float walkStepsInterval = 1f;
    [SerializeField] private float runStepsInterval = 0.15f;
    [SerializeField] private float checkDistance = 1.5f;

    private float stepTimer = 0f;
    private float currentStepsInterval;

    private void Update()
    {
        if (!playerController.EnableMoving || playerController.MovingState == 0)
        {
            // Because of this reset, the first step after standing still waits a full interval,
            // e.g. 1 second when walking with the default values.
            stepTimer = 0;
            return;
        }

        currentStepsInterval = playerController.MovingState == 2 ? runStepsInterval : walkStepsInterval;

        stepTimer += Time.deltaTime;

        if (stepTimer >= currentStepsInterval)
        {
            PlayStep();
            // The timer restarts at zero instead of subtracting the interval, so any overshoot
            // within the frame is dropped.
            stepTimer = 0f;
        }
    }

    private void PlayStep()
    {
        switch (CheckStepFloor().myFloorType)
        {
            // Floor types other than the three below play no sound.
            default:
                break;
            case FloorType.grass:
                SoundsManager.Instance.PlaySound(1f, grassStepSound, transform.position);
                break;

            case FloorType.stone:
                SoundsManager.Instance.PlaySound(1f, stoneStepSound, transform.position);
                break;

            case FloorType.wood:
                SoundsManager.Instance.PlaySound(1f, woodStepSound, transform.position);
                break;
        }
    }

    private Floor CheckStepFloor()
    {
        if (Physics.Raycast(new(transform.position, Vector3.down), out RaycastHit raycastHit, checkDistance))
        {
            if (raycastHit.collider.TryGetComponent<Floor>(out var floor))
            {
                return floor;
            }
        }

        // When nothing within checkDistance below carries a Floor, a fresh Floor set to grass is
        // returned, so such surfaces sound like grass.
        return new() { myFloorType = FloorType.grass};
    }
}
