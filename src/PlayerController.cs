using UnityEngine;

/// <summary>
/// Moves the player's CharacterController from InputManager's input while EnableMoving, and turns the
/// body and camera with the mouse.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool EnableMoving;
    [SerializeField] private CharacterController characterController;
    [SerializeField] private Transform cameraTransform;
    [SerializeField] private float walkSpeed = 2f;
    [SerializeField] private float runSpeed = 5f;
    [SerializeField] private float mouseSensitivity = 1f;

    /// <summary>
    /// 0 stands, 1 walks, 2 runs.
    /// </summary>
    public int MovingState { get; private set; }

    private void Update()
    {
        InputManager input = InputManager._instance;
        Vector2 look = input.LookInput * mouseSensitivity;
        transform.rotation = Quaternion.Euler(0f, look.x, 0f) * transform.rotation;
        cameraTransform.localRotation = cameraTransform.localRotation * Quaternion.Euler(-look.y, 0f, 0f);

        Vector2 move = EnableMoving ? input.MoveInput : Vector2.zero;
        // Running needs the run key and the input manager's permission.
        bool run = input.RunInput && input.AllowRun;
        MovingState = move.x == 0f && move.y == 0f ? 0 : run ? 2 : 1;
        Vector3 direction = transform.right * move.x + transform.forward * move.y;
        characterController.Move(direction.normalized * (run ? runSpeed : walkSpeed) * Time.deltaTime);
    }
}
