/*
 * Persistent singleton that plays one-shot clips on AudioSources taken from the pool entry
 * "Sounds" and placed at the given position. Both play methods reset the pitch, set the volume
 * from CurrentVolume (the second method also multiplies it by its own factor), can pick a random
 * pitch, then set the clip and the 2D/3D blend and play.
 */
using UnityEngine;
using UnityEngine.UI;
using MyPooler;

public class SoundsManager : MonoBehaviour
{
    [Range(0f, 1f)]
    public float CurrentVolume = 1f;
    [SerializeField]
    private Slider volumeSlider;
    public static SoundsManager Instance { get; private set; }

    /// <summary>
    /// The value is stored unclamped; the Range attribute limits only the inspector.
    /// </summary>
    public void ChangeVolume(float value)
    {
        CurrentVolume = value;
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    public void PlaySound(float spatialBlend, AudioClip clip, Vector3 soundPos, bool randomPitch = false)
    {
        // If the pooled object has no AudioSource, nothing plays.
        if (ObjectPooler.Instance.GetFromPool("Sounds", soundPos, Quaternion.identity).TryGetComponent(out AudioSource source))
        {
            // Pooled sources are reused, so the pitch is reset to stop an earlier random pitch
            // from carrying over.
            source.pitch = 1f; 
            source.volume = CurrentVolume;
            if (randomPitch)
            {
                // The float range runs from 0.8 to 1.1, so the pitch can fall a little lower or
                // rise a little higher than normal.
                source.pitch = Random.Range(0.8f, 1.1f);
                Debug.Log("Звук воспроизведен с рандомным питчем");
            }
            else
            {
                Debug.Log("Звук воспроизведён без рандомного питча");
            }

            source.clip = clip;
            // A spatial blend of 0 plays fully 2D and 1 fully 3D, positioned at soundPos.
            source.spatialBlend = spatialBlend;
            if (clip != null)
            {
                source.PlayOneShot(source.clip);
            }
        }
    }

    public void PlaySoundWithVolume(float spatialBlend, AudioClip clip, Vector3 soundPos, bool randomPitch = false, float volume = 1f)
    {
        if(ObjectPooler.Instance.GetFromPool("Sounds", soundPos, Quaternion.identity).TryGetComponent(out AudioSource source))
        {
            source.pitch = 1f;
            // The two volumes multiply; for example, a global 0.5 and a local 0.4 give 0.2.
            source.volume = CurrentVolume * volume;
            if (randomPitch)
            {
                source.pitch = Random.Range(0.8f, 1.1f);
                Debug.Log("Звук воспроизведен с рандомным питчем");
            }
            else
            {
                Debug.Log("Звук воспроизведён без рандомного питча");
            }

            source.clip = clip;
            source.spatialBlend = spatialBlend;
            if (clip != null)
            {
                source.PlayOneShot(source.clip);
            }
        }
    }
}
