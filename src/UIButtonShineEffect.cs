/*
 * Runs a shine animation on a set of ShineEffector components. If none are assigned, they are
 * collected from this object and its children. Each effector is paired with the Button found on
 * its own object or its ancestors. After every random wait, all effectors share one step through
 * the curve for the given duration, so they shine in sync. Effectors whose button is not
 * interactable are held at an offset of -1, while effectors without a button always animate.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UIButtonShineEffect : MonoBehaviour
{
    [SerializeField]
    private ShineEffector[] effectors;

    [SerializeField]
    private AnimationCurve curve;
    [SerializeField]
    private float delayMin;
    [SerializeField]
    private float delayMax;
    [SerializeField]
    private float duration;

    private Dictionary<ShineEffector, Button> effectorButtons;

    void Start()
    {
        if (effectors.Length == 0)
        {
            // GetComponentsInChildren without arguments finds only active components, this
            // object's included.
            effectors = GetComponentsInChildren<ShineEffector>();
        }
        effectorButtons = new Dictionary<ShineEffector, Button>();
        foreach (var effector in effectors)
        {
            // GetComponentInParent checks the effector's own object first, then its ancestors.
            var button = effector.GetComponentInParent<Button>();
            if (button != null)
            {
                // Dictionary.Add throws if the same effector appears twice in the array.
                effectorButtons.Add(effector, button);
            }
        }
        StartCoroutine(ShineRoutine());
    }

    IEnumerator ShineRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(delayMin, delayMax));
            float effectTime = 0;
            while (effectTime < duration)
            {
                effectTime += Time.deltaTime;
                float step = Mathf.Clamp01(effectTime / duration);
                for (int i = 0; i < effectors.Length; i++)
                {
                    Button button;
                    if (effectorButtons.TryGetValue(effectors[i], out button))
                    {
                        if (!button.interactable)
                        {
                            effectors[i].YOffset = -1;
                        }
                        else
                        {
                            effectors[i].YOffset = curve.Evaluate(step);
                        }
                    }
                    else
                    {
                        // An effector with no button found is animated whatever any button's
                        // state.
                        effectors[i].YOffset = curve.Evaluate(step);
                    }
                }
                yield return null;
            }
        }
    }
}
