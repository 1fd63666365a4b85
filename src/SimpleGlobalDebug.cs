/*
 * In-game log console. One persistent instance hooks Unity's log callback and keeps the last 30
 * messages, each wrapped in a rich-text color tag. It draws them in an IMGUI scroll view over the
 * screen, shown or hidden with Right Alt or hidden with its Hide button.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleGlobalDebug : MonoBehaviour
{
    private static SimpleGlobalDebug instance;
    private List<string> logs = new List<string>();
    private Vector2 scrollPos;
    private bool showDebug;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Only the surviving instance subscribes, so each message is recorded once.
            Application.logMessageReceived += HandleLog;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.RightAlt))
        {
            showDebug = !showDebug;
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        logs.Add(GetColoredLog(logString, type));

        // The 31st message pushes out the oldest, so the list holds at most 30.
        if (logs.Count > 30)
        {
            logs.RemoveAt(0);
        }

        // Setting the scroll offset to infinity makes the view clamp to the bottom, so the newest
        // line shows on the next draw.
        scrollPos.y = Mathf.Infinity;
    }

    string GetColoredLog(string log, LogType type)
    {
        string color = "white";
        // Log and Assert messages keep the default white.
        switch (type)
        {
            case LogType.Warning:
                color = "yellow";
                break;
            case LogType.Error:
            case LogType.Exception:
                color = "red";
                break;
        }
        return $"<color={color}>{log}</color>";
    }

    void OnGUI()
    {
        if (!showDebug) return;

        // The area is inset 10 pixels from each screen edge.
        GUILayout.BeginArea(new Rect(10, 10, Screen.width - 20, Screen.height - 20));

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Clear", GUILayout.Width(60)))
        {
            logs.Clear();
        }
        if (GUILayout.Button("Hide", GUILayout.Width(60)))
        {
            showDebug = false;
        }
        GUILayout.Label("Right Alt to toggle");
        GUILayout.EndHorizontal();

        scrollPos = GUILayout.BeginScrollView(scrollPos);
        foreach (string log in logs)
        {
            GUILayout.Label(log);
        }
        GUILayout.EndScrollView();

        GUILayout.EndArea();
    }
}
