/*
 * A static relay that passes each newly given quest to every OnQuestUpdated subscriber. With no
 * subscribers, nothing happens.
 */
using System;
using UnityEngine;

public class QuestionsTextEventBus : MonoBehaviour
{
    public static event Action<Quest> OnQuestUpdated;

    public static void TriggerNewQuest(Quest quest)
    {
        OnQuestUpdated?.Invoke(quest);
    }
}
