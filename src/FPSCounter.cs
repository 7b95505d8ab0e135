/*
 * Shows frames per second on the TMP_Text of the same object: Update counts frames and, once per
 * half second of real time, turns the count into a rate and writes it.
 */
using TMPro;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    private const float fpsMeasurePeriod = 0.5f;
    private int m_FpsAccumulator = 0;
    private float m_FpsNextPeriod = 0;
    private float m_CurrentFps;
    private const string display = "{0}";
    private TMP_Text m_Text;

    // Use this for initialization
    void Start()
    {
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
        m_Text = GetComponent<TMP_Text>();
    }

    // Update is called once per frame
    void Update()
    {
        // measure average frames per second
        m_FpsAccumulator++;
        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            // The frames counted in one period are divided by its length, so 30 frames in 0.5 s
            // gives 60.
            m_CurrentFps = m_FpsAccumulator / fpsMeasurePeriod;
            m_FpsAccumulator = 0;
            // The next boundary is advanced from the previous one, not from the current time, so
            // periods stay on a fixed half-second grid.
            m_FpsNextPeriod += fpsMeasurePeriod;
            m_Text.text = string.Format(display, m_CurrentFps);
        }
    }
}
