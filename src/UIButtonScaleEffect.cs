/*
 * Periodically pulses a button's local scale. After a random wait between _delayMin and _delayMax,
 * it blends from the starting scale toward _scaleTo along _curve for _duration seconds, then waits
 * again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonScaleEffect : MonoBehaviour
{
    [SerializeField]
    private Button _button;

    [SerializeField]
    private AnimationCurve _curve;
    [SerializeField]
    private float _delayMin;
    [SerializeField]
    private float _delayMax;
    [SerializeField]
    private float _duration;
    [SerializeField]
    private Vector3 _scaleTo;

    private Vector3 _scaleFrom;

    void Start()
    {
        if (_button == null)
        {
            _button = GetComponent<Button>();
        }
        StartCoroutine(ScaleRoutine());
    }

    IEnumerator ScaleRoutine()
    {
        // The starting scale is read once, so every pulse starts from it and returns toward it
        // when the curve ends at 0.
        _scaleFrom = _button.transform.localScale;
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(_delayMin, _delayMax));
            float effectTime = 0;
            while (effectTime < _duration)
            {
                effectTime += Time.deltaTime;
                float t = Mathf.Clamp01(effectTime / _duration);

                // A non-interactable button is kept at the starting scale while the pulse's time
                // still runs out.
                if (!_button.interactable)
                {
                    _button.transform.localScale = _scaleFrom;
                }
                else
                {
                    // The unclamped blend lets curve values above 1 grow past _scaleTo; 0.5 gives
                    // the midpoint of the two scales.
                    _button.transform.localScale = Vector3.LerpUnclamped(_scaleFrom, _scaleTo, _curve.Evaluate(t));
                }
                yield return null;
            }
        }
    }
}
