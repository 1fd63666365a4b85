/*
 * Runs a bird-shooting minigame. While enabled, it adds the score of each reported hit to
 * CurrentScore and the label. Once the total reaches scoreClearValue, it fires OnScoreCleared and
 * ends the interaction. The UI methods only show or hide the score texts and the crosshair.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ShootingQuest : Interactable
{
    [SerializeField]
    private GameObject texts;
    [SerializeField]
    private TMP_Text scoreText;
    [SerializeField]
    private GameObject crosshair;
    [SerializeField]
    private int scoreClearValue;
    public int CurrentScore;
    public UnityEvent OnScoreCleared;

    private void OnEnable()
    {
        PlayerGunController.OnBirdShooted += AddScore;
    }

    private void OnDisable()
    {
        PlayerGunController.OnBirdShooted -= AddScore;
    }

    public void StartMinigameForUI()
    {
        texts.SetActive(true);
        crosshair.SetActive(true);
    }
    public void EndMinigameForUI()
    {
        texts.SetActive(false);
        crosshair.SetActive(false);
    }

    public void AddScore(int score)
    {
        CurrentScore += score;
        scoreText.text = CurrentScore.ToString();
        // Because the test is >=, going past the target also clears; for example, a score of 8
        // plus a hit worth 3 clears a target of 10.
        if(CurrentScore >= scoreClearValue)
        {
            OnScoreCleared.Invoke(); 
            StopInteracting();
        }
    }

}
