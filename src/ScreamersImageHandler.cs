/*
 * Shows a full-screen scare image. Any code calls the static RequestToScreamer, which raises a
 * static event. Each enabled handler answers it by showing the sprite and background, triggering
 * their "Dying" animations and hiding both after the given delay. Handlers listen only while
 * enabled, so a request made while none is enabled does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScreamersImageHandler : MonoBehaviour
{
    [SerializeField]
    private Image screamerImage;
    [SerializeField]
    private GameObject background;

    [SerializeField]
    private Animator screamerAnimator;
    [SerializeField]
    private Animator backgroundAnimator;

    private void OnEnable()
    {
        OnScreamerRequested += ScreamerShow;
    }

    private void OnDisable()
    {
        OnScreamerRequested -= ScreamerShow;
    }

    public static event Action<Sprite, float> OnScreamerRequested;

    public static void RequestToScreamer(Sprite screamerSprite, float destroyDelay)
    {
        OnScreamerRequested?.Invoke(screamerSprite, destroyDelay);
    }

    public void ScreamerShow(Sprite screamerSprite, float destroyDelay)
    {
        screamerImage.sprite = screamerSprite;
        screamerImage.gameObject.SetActive(true);
        background.SetActive(true);
        screamerAnimator.SetTrigger("Dying");
        backgroundAnimator.SetTrigger("Dying");

        // Each request replaces an earlier scheduled hide with its own.
        CancelInvoke("DestroyScreamer");
        Invoke("DestroyScreamer", destroyDelay);
    }

    /// <summary>
    /// Clearing the sprite and deactivating both objects returns the screen to its hidden state
    /// until the next request.
    /// </summary>
    private void DestroyScreamer()
    {
        screamerImage.sprite = null;
        screamerImage.gameObject.SetActive(false);
        background.SetActive(false);
    }
}
