/*
 * Stretches the child particle system's emission shape to the configured width on wake; width 4
 * gives an x scale of 4 - 1.4 = 2.6.
 */
using UnityEngine;

public class AcidBubbles : MonoBehaviour
{
    [SerializeField] [Range(2, 8)] private int _width = 2;

    private ParticleSystem _ps;
    
    private void Awake()
    {
        _ps = GetComponentInChildren<ParticleSystem>();

        var shape = _ps.shape;
        var scale = shape.scale;
        scale.x =  _width - 1.4f;
        // The shape module and its scale are value copies, so the edited scale must be assigned
        // back to take effect.
        shape.scale = scale;
    }
}
