using UnityEngine;

/// <summary>
/// Marks a floor's type, which picks the footstep sound.
/// </summary>
public class Floor : MonoBehaviour
{
    public FloorType myFloorType;
}

public enum FloorType
{
    grass,
    stone,
    wood
}
