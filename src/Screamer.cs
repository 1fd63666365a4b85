/*
 * A trigger zone that reacts when a collider with a PlayerController enters: it shows a screamer
 * image, plays a sound at half volume, and can destroy itself. destroyDelay only goes to the image
 * handler, so Destroy happens at once.
 */
using UnityEngine;


public class Screamer : MonoBehaviour
{
    [SerializeField] private AudioClip sound;
    [SerializeField] private Sprite screamerSprite;
    [SerializeField] private bool destroy;
    [SerializeField] private float destroyDelay;

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent<PlayerController>(out var playerController))
        {
            ScreamersImageHandler.RequestToScreamer(screamerSprite, destroyDelay);
            SoundsManager.Instance.PlaySoundWithVolume(0f, sound, Vector3.zero, volume: 0.5f);

            if (destroy) Destroy(gameObject);
        }
    }
}
