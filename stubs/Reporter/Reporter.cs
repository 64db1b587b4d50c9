// Stand-in for the Unity Logs Viewer asset's Reporter: keeps the log lines and draws the latest.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    private const int Shown = 5;
    private readonly List<string> _lines = new List<string>();

    private void OnEnable()
    {
        Application.logMessageReceived += OnLog;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= OnLog;
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        _lines.Add(condition);
        if (_lines.Count > Shown)
            _lines.RemoveAt(0);
    }

    public void OnGUIDraw()
    {
        for (int i = 0; i < _lines.Count; i++)
            GUI.Label(new Rect(10, 10 + 20 * i, Screen.width - 20, 20), _lines[i]);
    }
}
