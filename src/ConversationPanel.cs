/*
 * Plays a conversation through one static instance that Awake sets, so RequestConversation works
 * only after a panel has woken. The coroutine waits delay seconds, shows the panel, types each
 * line and holds it, then hides the panel and raises OnDisplayConversationEnded with the same
 * conversation. With no lines, the panel just shows and hides.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the lines of a requested conversation one after another through the typewriter, then hides
/// and reports the conversation as ended.
/// </summary>
public class ConversationPanel : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private TypewriterEffect typewriter;
    [SerializeField] private float lineHoldTime = 1f;

    private static ConversationPanel instance;

    public static event Action<ConversationInstance> OnDisplayConversationEnded;

    private void Awake()
    {
        instance = this;
    }

    public static void RequestConversation(ConversationInstance conversation, float delay)
    {
        instance.StartCoroutine(instance.DisplayConversation(conversation, delay));
    }

    private IEnumerator DisplayConversation(ConversationInstance conversation, float delay)
    {
        yield return new WaitForSeconds(delay);
        panel.SetActive(true);
        foreach (string line in conversation.Lines)
        {
            typewriter.TypeText(line);
            while (typewriter.IsTyping) yield return null;
            // The hold counts from when the typewriter stops typing, not from when the line began.
            yield return new WaitForSeconds(lineHoldTime);
        }
        panel.SetActive(false);
        OnDisplayConversationEnded?.Invoke(conversation);
    }
}
