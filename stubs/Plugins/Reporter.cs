// Stand-in for the log-viewer asset that ReporterGUI forwards to: it keeps the engine's log lines
// and draws them.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
    private List<string> _lines = new List<string>();

    private void Awake()
    {
        Application.RegisterLogCallback((condition, stackTrace, type) => _lines.Add(type + ": " + condition));
    }

    public void OnGUIDraw()
    {
        GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Join("\r\n", _lines.ToArray()), new GUIStyle());
    }
}
