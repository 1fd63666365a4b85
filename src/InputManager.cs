using UnityEngine;

/// <summary>
/// Reads movement, run and mouse look from Input. Looking starts off and ToggleLookFlag flips it.
/// </summary>
public class InputManager : MonoBehaviour
{
    public static InputManager _instance;
    public bool AllowRun = true;
    private bool lookFlag;

    public Vector2 MoveInput => new(Axis(KeyCode.D, KeyCode.A), Axis(KeyCode.W, KeyCode.S));
    public bool RunInput => Input.GetKey(KeyCode.LeftShift);
    public Vector2 LookInput => lookFlag ? new(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")) : Vector2.zero;

    private void Awake()
    {
        _instance = this;
    }

    public void ToggleLookFlag()
    {
        lookFlag = !lookFlag;
    }

    private static float Axis(KeyCode positive, KeyCode negative)
    {
        return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
    }
}
