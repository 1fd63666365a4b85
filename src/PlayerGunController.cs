/*
 * Fires a hitscan shot on left click that plays a sound and gun animation; hitting a collider
 * tagged Bird raises a static score event and destroys the bird. Update shoots only when both the
 * public EnableShooting flag and a private cooldown flag are set. The cooldown flag starts false,
 * so EnableShootingFlag must run first, and each shot clears it for one second.
 */
using System;
using UnityEngine;

public class PlayerGunController : MonoBehaviour
{
    public bool EnableShooting;
    [SerializeField] private Transform cameraPoint;
    [SerializeField] private Animator gunAnimator;
    [SerializeField] private AudioClip shootSound;
    [SerializeField] private int scoreAddValue;


    private bool allowShootCurrently;


    public static event Action<int> OnBirdShooted;

    private void Update()
    {
        // Fires only while shooting is enabled and the cooldown has passed.
        if (EnableShooting && allowShootCurrently && Input.GetKeyDown(KeyCode.Mouse0))
        {
            Shoot();
            allowShootCurrently = false;
            Invoke(nameof(EnableAllowShoot), 1f);
        }
    }

    private void EnableAllowShoot()
    {
        allowShootCurrently = true;
    }


    public void EnableShootingFlag()
    {
        EnableShooting = true;
        allowShootCurrently = true;
    }

    public void DisableShootingFlag()
    {
        EnableShooting = false;
    }

    /// <summary>
    /// Shoot checks neither flag, so calling it directly skips the one-second cooldown.
    /// </summary>
    public void Shoot()
    {
        SoundsManager.Instance.PlaySound(0, shootSound, Vector3.zero);
        gunAnimator.SetTrigger("Shoot");

        // The ray reaches at most 300 units, and only the first collider hit is tested, so
        // anything in front of a bird blocks the shot.
        if (Physics.Raycast(new(cameraPoint.position, cameraPoint.forward), out RaycastHit raycastHit, 300f))
        {
            if (raycastHit.collider.CompareTag("Bird"))
            {
                OnBirdShooted?.Invoke(scoreAddValue);
                Destroy(raycastHit.collider.gameObject);
            }
        }
    }
}
