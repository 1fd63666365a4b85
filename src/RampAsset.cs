/*
 * Asset made from the editor's Create menu that stores a gradient and size settings.
 */
using UnityEngine;

[CreateAssetMenu]
public class RampAsset : ScriptableObject {
	public bool up;
	public Gradient gradient = new Gradient();
	public int size = 16;
	public bool overwriteExisting = true;
}
