/*
 * Types a string into a TMP text one character at a time in a coroutine, raising begin and end
 * events around it. From the fifth character on, each character has an errorProbability chance of
 * being preceded by a random lowercase letter, which appears and is then erased before the correct
 * one. The duration argument scales the normal delay per character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class TypewriterEffect : MonoBehaviour
{
    public TMP_Text TextComponent;
    [SerializeField]
    private float charDelay = 0.05f;

    [SerializeField]
    private float errorProbability = 0.08f;
    public bool IsTyping { get; private set; }

    public event System.Action OnTypingBegin;
    public event System.Action OnTypingEnd;

    public void TypeText(string text, float duration = 1f)
    {
        StartCoroutine(TypeTextCoroutine(text, duration));
    }

    private IEnumerator TypeTextCoroutine(string text, float duration = 1f)
    {
        IsTyping = true;
        OnTypingBegin?.Invoke();
        TextComponent.text = "";

        for (int i = 0; i < text.Length; i++)
        {
            
            if (UnityEngine.Random.value < errorProbability && i > 3)
            {
                // The upper bound of the integer Random.Range is exclusive, so this picks 'a' to
                // 'z'.
                char wrongChar = (char)UnityEngine.Random.Range(97, 123);
                TextComponent.text += wrongChar;
                yield return new WaitForSeconds(charDelay * 2);

                // The wrong letter is removed by cutting the last character, which is the one just
                // added.
                TextComponent.text = TextComponent.text.Substring(0, TextComponent.text.Length - 1);
                yield return new WaitForSeconds(charDelay * 1.5f);
            }

            TextComponent.text += text[i];
            // With the defaults, each character waits 0.05 s; a typo adds a further 0.1 + 0.075 s.
            yield return new WaitForSeconds(charDelay * duration);
        }

        IsTyping = false;
        OnTypingEnd?.Invoke();
    }
}
