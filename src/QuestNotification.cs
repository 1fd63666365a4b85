/*
 * Shows the text of each newly given quest in a UI label half a second after QuestionsTextEventBus
 * announces it. Each announcement starts its own coroutine, so when two arrive quickly the later
 * one's text is what remains.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class QuestNotification : MonoBehaviour
{
    [SerializeField] private TMP_Text uiText;

    private void OnEnable()
    {
        QuestionsTextEventBus.OnQuestUpdated += SetNewText;
    }

    private void OnDisable()
    {
        QuestionsTextEventBus.OnQuestUpdated -= SetNewText;
    }

    private void SetNewText(Quest newQuest)
    {
        if (newQuest != null)
        {
            StartCoroutine(SetTextDelay(newQuest.QuestionText));
        }
    }

    private IEnumerator SetTextDelay(string text)
    {
        yield return new WaitForSeconds(0.5f);
        uiText.text = text;
    }
}
