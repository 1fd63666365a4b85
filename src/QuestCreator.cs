/*
 * Lets the editor create QuestDescription assets from a Quest menu entry.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Quest", menuName = "Quest")]
public class QuestCreator : QuestDescription
{
}
