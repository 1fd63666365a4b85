/*
 * Data asset holding a quest's text and a TimeChange flag, with no logic.
 */
using UnityEngine;

public class QuestDescription : ScriptableObject
{
    public string QuestText;
    public bool TimeChange;
}
