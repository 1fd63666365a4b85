/*
 * Each frame casts a ray forward from the camera and tracks the Interactable it hits. It shows an
 * indicator while one is targeted and calls TryInteract when E is pressed, unless that object is
 * already interacting. FixedUpdate drops the target once its object goes inactive.
 */
using UnityEngine;

public class PlayerInteraction : MonoBehaviour
{
    [SerializeField] private Transform Camera;
    [SerializeField] private float InteractDistance;
    [SerializeField] private GameObject Indicator;

    Interactable currentInteractable;

    private void Update()
    {
        // Only the first collider within InteractDistance counts; a hit without an Interactable
        // component is handled like no hit.
        if (Physics.Raycast(new(Camera.transform.position, Camera.transform.forward), out RaycastHit raycastHit, InteractDistance)
            && raycastHit.collider.TryGetComponent<Interactable>(out var interactable))
        {
            // The target is reassigned only when it changes, so switching straight from one
            // interactable to another keeps the indicator on.
            if (currentInteractable != interactable)
            {
                currentInteractable = interactable;
                SetIndicator(true);
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                if (currentInteractable.IsInteracting == false)
                {
                    Debug.Log($"Игрок попробовал интерактировать{currentInteractable}");
                    currentInteractable.TryInteract();
                }
            }
        }
        else
        {
            if (currentInteractable != null)
            {
                currentInteractable = null;
                SetIndicator(false);
            }
        }
    }

    private void SetIndicator(bool state)
    {
        if (Indicator != null)
        {
            // Compares first so SetActive runs only on a real change; a missing indicator is
            // simply skipped.
            if (Indicator.activeSelf != state)
            {
                Indicator.SetActive(state);
            }
        }
    }

    void FixedUpdate()
    {
        if (currentInteractable != null)
        {
            if (currentInteractable.gameObject.activeInHierarchy == false || currentInteractable == null)
            {
                currentInteractable = null;
                SetIndicator(false);
            }
        }
    }
}
