/*
 * Speeds up a Timeline cutscene while a key is held. On press it saves the speed of the root
 * playable and sets it to skipSpeed; on release it restores the saved speed. While the key is held
 * and the director is playing, it also moves the director time forward by deltaTime × skipSpeed
 * each frame.
 */
using UnityEngine;
using UnityEngine.Playables;

public class SkipCutscene : MonoBehaviour
{
    [SerializeField]
    private PlayableDirector playableDirector;
    [SerializeField]
    private KeyCode skipKey = KeyCode.Space;
    [SerializeField]
    private float skipSpeed = 5f;
    private bool isSkipping = false;
    private double normalSpeed = 1.0f;

    private void Update()
    {
        if (Input.GetKeyDown(skipKey) && !isSkipping)
        {
            StartSkipping();
        }

        if (Input.GetKeyUp(skipKey) && isSkipping)
        {
            StopSkipping();
        }

        if (isSkipping && playableDirector.state == PlayState.Playing)
        {
            playableDirector.time += Time.deltaTime * skipSpeed;
        }
    }

    private void StartSkipping()
    {
        isSkipping = true;
        // The speed is read at the moment of the press, so releasing the key returns to that speed
        // rather than to a fixed 1.
        normalSpeed = playableDirector.playableGraph.GetRootPlayable(0).GetSpeed();
        playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(skipSpeed);
    }

    private void StopSkipping()
    {
        isSkipping = false;
        playableDirector.playableGraph.GetRootPlayable(0).SetSpeed(normalSpeed);
    }
}
