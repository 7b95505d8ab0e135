/*
 * Periodically swings a button's world rotation. After a random wait between _delayMin and
 * _delayMax, it blends from the starting rotation toward the Euler angles _rotateTo along _curve
 * for _duration seconds, then waits again. This repeats for as long as the coroutine runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIButtonRotateEffect : MonoBehaviour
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
    private Vector3 _rotateTo;

    private Quaternion _rotateFromQ;
    private Quaternion _rotateToQ;

    void Start()
    {
        if (_button == null)
        {
            _button = GetComponent<Button>();
        }
        StartCoroutine(RotateRoutine());
    }

    IEnumerator RotateRoutine()
    {
        // The starting rotation is read once, so every later swing starts from it.
        _rotateFromQ = _button.transform.rotation;
        _rotateToQ = Quaternion.Euler(_rotateTo);
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(_delayMin, _delayMax));
            float effectTime = 0;
            while (effectTime < _duration)
            {
                effectTime += Time.deltaTime;
                // t runs from 0 to 1 over the duration; for example, 0.25 s into a 0.5 s swing
                // gives t 0.5.
                float t = Mathf.Clamp01(effectTime / _duration);

                // While the button is not interactable it is held at the starting rotation, but
                // the swing's time still runs out.
                if (!_button.interactable)
                {
                    _button.transform.rotation = _rotateFromQ;
                }
                else
                {
                    // The curve value is used unclamped, so values above 1 overshoot _rotateTo and
                    // values below 0 go the other way.
                    _button.transform.rotation = Quaternion.LerpUnclamped(_rotateFromQ, _rotateToQ, _curve.Evaluate(t));
                }
                yield return null;
            }
        }
    }
}
