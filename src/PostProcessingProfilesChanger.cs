/*
 * Switches a post-processing volume between a standard and a nightmare profile on each call. The
 * counter starts at 0 whatever profile the volume starts with, so the first call always applies
 * the nightmare one.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class PostProcessingProfilesChanger : MonoBehaviour
{
    [SerializeField] private VolumeProfile standardProfile;
    [SerializeField] private VolumeProfile nightmareProfile;
    [SerializeField] private Volume postProcessingVolume;

    private int currentProfile = 0;

    public void ChangePostProcessProfile()
    {
        // currentProfile decides which profile is applied; each call switches to the other one.
        if (currentProfile == 0)
        {
            postProcessingVolume.profile = nightmareProfile;
            currentProfile = 1;
        }
        else
        {
            postProcessingVolume.profile = standardProfile;
            currentProfile = 0;
        }

        Debug.Log("Изменён профиль пост обработки");
    }
}
