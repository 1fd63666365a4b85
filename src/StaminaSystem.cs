/*
 * Tracks the player's running stamina. Each frame it drains while the PlayerController reports
 * MovingState 2 and InputManager allows running, and regenerates otherwise. A fill bar shows the
 * level and is half-visible only while stamina is not full. Running is turned off when stamina
 * reaches zero and turned back on only after a full refill. Adrenaline lowers the drain rate and
 * refills stamina.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaSystem : MonoBehaviour
{
    [SerializeField]
    private AudioClip breathingSound;

    [Header("Stamina Settings")]

    [SerializeField]
    private float maxStamina = 1f;
    [SerializeField]
    private float currentStamina = 1f;
    [SerializeField]
    private float drainRate = 0.25f;
    [SerializeField]
    private float regenRate = 0.15f;

    [Header("UI")]
    [SerializeField] 
    private Image staminaBar;

    private PlayerController playerController;
    private InputManager inputManager;

    void Start()
    {
        // This overrides the drain rate set in the inspector with 0.15, so with the defaults a
        // full bar lasts 1 / 0.15 ≈ 6.7 seconds of running.
        drainRate = 0.15f;
        playerController = FindObjectOfType<PlayerController>();
        inputManager = FindObjectOfType<InputManager>();
        currentStamina = maxStamina;
        UpdateStaminaBar();
    }

    void Update()
    {
        HandleStamina();
        staminaBar.color = new Color(1f, 1f, 1f, CanImageEnabled() ? 0.5f : 0f);
    }

    public void StartAdrenaline()
    {
        drainRate = 0.03f;
        currentStamina = maxStamina;
    }

    public void ResetAdrenaline()
    {
        drainRate = 0.15f;
    }

    private void HandleStamina()
    {
        // MovingState 2 counts as running only while running is still allowed.
        bool isRunning = playerController.MovingState == 2 && inputManager.AllowRun;

        if (isRunning && currentStamina > 0)
        {
            // Трата стамины при беге
            currentStamina -= drainRate * Time.deltaTime;
            currentStamina = Mathf.Max(0, currentStamina);

            if(currentStamina <= 0)
            {
                inputManager.AllowRun = false;
                // Once AllowRun is false, isRunning stays false, so this branch and the breathing
                // sound run once per exhaustion.
                SoundsManager.Instance.PlaySound(0, breathingSound, Vector3.zero, true);
            }
        }
        else if (!isRunning)
        {
            // With regenRate 0.15, an empty bar refills in about 6.7 seconds, and only then is
            // running allowed again.
            currentStamina += regenRate * Time.deltaTime;
            currentStamina = Mathf.Min(maxStamina, currentStamina);
            if(currentStamina >= maxStamina)
            {
                inputManager.AllowRun = true;
            } 
        }

        UpdateStaminaBar();
    }

    private void UpdateStaminaBar()
    {
        if (staminaBar != null)
        {
            staminaBar.fillAmount = currentStamina / maxStamina;
        }
    }

    public bool CanRun()
    {
        return currentStamina > 0;
    }

    private bool CanImageEnabled()
    {
        return currentStamina < maxStamina;
    }

    public void AddStamina(float amount)
    {
        // The result is capped at maxStamina, but a negative amount is not limited from below.
        currentStamina = Mathf.Min(maxStamina, currentStamina + amount);
        UpdateStaminaBar();
    }
}
