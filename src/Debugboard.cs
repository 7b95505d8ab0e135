/*
 * Keeps a single Debugboard component reachable through the static accessor, creating a GameObject
 * that carries it on first access when none exists. Awake registers the first instance and removes
 * any later duplicate component. The class also exposes public offset, line, column, colour and
 * debug-value fields for the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class Debugboard : MonoBehaviour
{
    private static Debugboard _i;

    [Header("Settings")] public float Offset = 40f;
    public float LineHeight = 20f;
    public float LinesInColumn = 6f;
    public float ColumnWidth = 220f;
    public Color TextColor = Color.white;

    [Header("Debug Vars")] public float debugVar = 0.1f;

    private Dictionary<string, string> _displayInfo = new Dictionary<string, string>();

    public static Debugboard i
    {
        get
        {
            if (_i == null)
            {
                var go = new GameObject("Debugboard");
                // AddComponent runs Awake at once on this new active object, which stores it in
                // _i, so this same call returns it.
                go.AddComponent<Debugboard>();
            }

            return _i;
        }
    }

    public void SetLine(string name, string content)
    {

    }

    public void SetParam(string param, object value)
    {

    }

    private const string PARAM_FORMAT = "{0}: {1}";
    private int _lineCounts;

    private int _lineIndex;
    private int _columnIndex;
    private GUIStyle _textStyle;

    void Awake()
    {
        if (_i != null)
        {
            // Only the extra component is removed; its GameObject stays.
            Destroy(this);
            return;
        }

        _i = this;
    }
}
