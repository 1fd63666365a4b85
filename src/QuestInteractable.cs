/*
 * An Interactable tied to a Quest, which stops interacting when that quest's completion event
 * fires while this component is enabled.
 */
using UnityEngine;

public class QuestInteractable : Interactable
{
    [SerializeField] Quest MyQuest;
    private void OnEnable()
    {
        MyQuest._OnQuestCompleted.AddListener(ChangeInteractable);
    }
    private void OnDisable()
    {
        MyQuest._OnQuestCompleted.RemoveListener(ChangeInteractable);
    }
    private void ChangeInteractable()
    {
        StopInteracting();
    }
}
