/*
 * Animator state behaviour that shows or hides one object, found by key in the animator's
 * AnimatorObjectsContainer, by following a curve over the state's normalized time. The lookup is
 * retried on each state entry until the object is found. From then on the curve is read at 0 on
 * entry, at the current normalized time on each update and at 1 on exit.
 */
using UnityEngine;

public class HideObjectSMB : StateMachineBehaviour
{
    private const float MIN_VALUE = 0.0001f;
    [SerializeField] private string _objectKey;
    [SerializeField] private AnimationCurve _visibilityCurve;

    private AnimatorObjectsContainer _container;
    private bool _initialized;
    private GameObject _cachedObject;
    
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!_initialized)
        {
            _container = animator.GetComponent<AnimatorObjectsContainer>();
            _cachedObject = _container.GetObject(_objectKey);
            if (_cachedObject != null)
                _initialized = true;
        }

        if (_initialized)
            UpdateObject(0);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_initialized)
            UpdateObject(stateInfo.normalizedTime);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (_initialized)
            UpdateObject(1);
    }

    private void UpdateObject(float normalizedTime)
    {
        // Curve values at or below MIN_VALUE count as hidden.
        var visible = _visibilityCurve.Evaluate(normalizedTime) > MIN_VALUE;
        if (_cachedObject.activeSelf != visible)
            _cachedObject.SetActive(visible);
    }
}
