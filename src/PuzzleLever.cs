/*
 * Tags a lever object with a number that other code can read.
 */
using UnityEngine;

public class PuzzleLever : MonoBehaviour
{
    public int MyNumber;
}
