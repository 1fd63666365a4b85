/*
 * A quest is given either directly or after its conversation ends, and is completed when its
 * target Interactable raises OnInteract. Giving it marks it active, announces it through
 * QuestionsTextEventBus and enables interaction on the target. Completion plays an optional
 * transition, waits, then runs the configured effects and finally _OnQuestCompleted. The
 * conversation listener is added in OnEnable and removed once the quest is given or completed;
 * ResetComplete restores it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Quest : MonoBehaviour
{
    [Header("Links")]
    [SerializeField] private Transform player;
    [SerializeField] private Interactable targetObject;

    [Header("Parameters")]
    [SerializeField] private bool toggleDayTime;
    [SerializeField] private bool teleportPlayer;
    [SerializeField] private bool giveItem;
    [SerializeField] private bool removeItems;
    [SerializeField] private int itemGiveIndex;
    [SerializeField] private float giveQuestDelay;
    [SerializeField] private Vector3 playerTeleportPoint;
    [SerializeField] private Quaternion cameraLookRotation;
    [SerializeField] private QuestTransitionDuration transitionDuration;
    [SerializeField] private Animator transitionAnimator;
    [SerializeField] private GameObject[] objectsToActivate;
    [SerializeField] private GameObject[] objectsToDeactivate;
    [SerializeField] private CameraLookRequestHandler cameraLookRequestHandler;
    [SerializeField] private Diary diary;
    [SerializeField] private Vector2Int openDiaryRecord;
    public string QuestionText;
    public UnityEvent _OnQuestCompleted;
    public bool IsActive { get; private set; }
    public bool IsCompleted { get; private set; }

    public static event Action<int> GiveItem;
    public static event Action RemoveAllItems;

    private bool isProcessingCompletion = false;

    public ConversationInstance MyConversation = new();

    public void RequestToGiveQuest()
    {
        // A non-empty conversation ID defers the quest: the conversation is requested here, and
        // GiveQuest runs later from HandleConversationEnded.
        if (MyConversation.ID != string.Empty)
        {
            ConversationPanel.RequestConversation(MyConversation, 1f);
            return;
        }

        GiveQuest();
    }

    private void GiveQuest()
    {
        // Repeat requests are ignored, so a quest is given at most once until ResetComplete clears
        // both flags.
        if (IsActive || IsCompleted) return;
        IsActive = true;
        QuestionsTextEventBus.TriggerNewQuest(this);
        targetObject.EnableInteracting = true;
    }

    public void ResetComplete()
    {
        IsCompleted = false;
        IsActive = false;
        // Listens again for the conversation, which giving or completing the quest stopped.
        ConversationPanel.OnDisplayConversationEnded -= HandleConversationEnded;
        ConversationPanel.OnDisplayConversationEnded += HandleConversationEnded;
    }

    private void OnEnable()
    {
        targetObject.OnInteract.AddListener(CompleteQuest);
        if (MyConversation != null)
            ConversationPanel.OnDisplayConversationEnded += HandleConversationEnded;
    }

    private void OnDisable()
    {
        targetObject.OnInteract.RemoveListener(CompleteQuest);
        if (MyConversation != null)
            ConversationPanel.OnDisplayConversationEnded -= HandleConversationEnded;
    }

    private void HandleConversationEnded(ConversationInstance conversation)
    {
        // Every quest hears every conversation end, so only one whose ID matches this quest's
        // conversation counts.
        if (conversation != null && MyConversation != null && conversation.ID == MyConversation.ID)
        {
            // Unsubscribing here means later runs of the same conversation no longer reach this
            // quest.
            ConversationPanel.OnDisplayConversationEnded -= HandleConversationEnded;
            GiveQuest();
        }
    }

    private void CompleteQuest()
    {
        if (transitionAnimator != null)
        {
            // The trigger name is the enum member's name, so the animator needs a trigger named
            // after each QuestTransitionDuration member used.
            transitionAnimator.SetTrigger(transitionDuration.ToString());
        }

        // The enum's integer value plus one gives the wait in seconds; e.g. a member with value 2
        // waits 3 seconds before the effects run.
        StartCoroutine(CompleteQuestWithDelayCoroutine((int)transitionDuration + 1));
    }

    private void ProcessQuestCompletion()
    {
        // These flags stop a second delayed coroutine from repeating the effects if OnInteract
        // fires again during the wait.
        if (IsCompleted || isProcessingCompletion) return;
        isProcessingCompletion = true;

        targetObject.EnableInteracting = false;

        // If the player is still mid-interaction, their stun is lifted and IsInteracting cleared
        // so they can move again.
        if (targetObject != null && targetObject.IsInteracting)
        {
            PlayerStunManager stunManager = FindObjectOfType<PlayerStunManager>();
            if (stunManager != null)
            {
                stunManager.RequestRemoveStun();
            }
            targetObject.IsInteracting = false;
        }

        ConversationPanel.OnDisplayConversationEnded -= HandleConversationEnded;

        if (teleportPlayer)
        {
            CharacterController cc = player.GetComponent<CharacterController>();
            // The CharacterController is disabled around the move because an enabled one would
            // override the directly set position.
            if (cc != null) cc.enabled = false;
            player.transform.position = playerTeleportPoint;
            if (cc != null) cc.enabled = true;
            Debug.Log("Игрок телепортирован квестом");
        }

        if (giveItem)
        {
            GiveItem?.Invoke(itemGiveIndex);
        }

        if (removeItems)
        {
            RemoveAllItems?.Invoke();
        }

        if (cameraLookRequestHandler != null)
            cameraLookRequestHandler.CameraLookToQuaternion(cameraLookRotation);
        if (toggleDayTime)
            DayCycleChanger.Instance.ChangeTime(0);

        for (int i = 0; i < objectsToActivate.Length; i++)
        {
            if (objectsToActivate[i] != null) objectsToActivate[i].SetActive(true);
        }

        if (diary != null)
            diary.OpenRecord(openDiaryRecord.x, openDiaryRecord.y);
        Debug.Log($"Invoke completed quest {this}");

        for (int j = 0; j < objectsToDeactivate.Length; j++)
        {
            if (objectsToDeactivate[j] != null) objectsToDeactivate[j].SetActive(false);
        }

        // The flags are set before _OnQuestCompleted runs, so its listeners already see the quest
        // as completed.
        IsCompleted = true;
        IsActive = false;

        _OnQuestCompleted.Invoke();

        isProcessingCompletion = false;
    }

    private IEnumerator CompleteQuestWithDelayCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        ProcessQuestCompletion();
    }
}
