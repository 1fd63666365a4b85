/*
 * Lets the mouse wheel change Unity's global time scale in steps of 0.1, keeps the physics step in
 * proportion to it, shows the rounded value in a TextMeshPro label on the same object when there
 * is one, and restores normal speed on quit.
 */
using System;
using UnityEngine;
using TMPro;

public class AdjustTimeScale : MonoBehaviour
{
    private TextMeshProUGUI textMesh;

    void Start()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
    }


    void Update()
    {
        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            // Scrolling up adds 0.1 only while the scale is still below 1.
            if (Time.timeScale < 1)
            {
                Time.timeScale += 0.1f;
            }
            // The physics step shrinks with the scale, so physics runs as often per real second;
            // for example, a scale of 0.5 gives 0.01.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + Math.Round(Time.timeScale, 2);
                return;
            }  
        }

        else if (Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            // Scrolling down stops once the scale, rounded as shown, drops below 0.2, so the lowest
            // value reached is about 0.1.
            if (Math.Round(Time.timeScale, 2) >= 0.2)
            {
                Time.timeScale -= 0.1f;
            }
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + Math.Round(Time.timeScale, 2);
            }
        }
    }

    void OnApplicationQuit()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
    }
}
