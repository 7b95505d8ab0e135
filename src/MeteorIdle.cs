/*
 * Wanders every child SpriteRenderer around its starting position. Awake records each sprite's
 * anchor and a random first target. Update eases each sprite from its last target toward the
 * current one along Easing. Once the factor reaches 1, it picks a new target around the anchor: on
 * the other vertical side from the one just reached, and on a random horizontal side. Each new
 * leg's step is rescaled by its length against the MoveDistance diagonal.
 */
using System;
using UnityEngine;

public class MeteorIdle : MonoBehaviour
{
    public float MoveSpeed;
    public Vector2 MoveDistance;

    public AnimationCurve Easing;

    /// <summary>
    /// Per-sprite state: the fixed anchor, the start and end of the current leg, progress from 0 to
    /// 1, and the progress gained per second.
    /// </summary>
    public class MoveObject
    {
        public Transform MoveTransf;
        public Vector3 MoveTarget;
        public Vector3 LastTarget;
        public Vector3 MoveAnchor;

        public float MoveFactor;
        public float MoveStep;
    }

    private MoveObject[] _moveObjects;
    private int _moveObjectsCount;
    private float _moveDistance;

    private void Awake()
    {
        var backgrounds = GetComponentsInChildren<SpriteRenderer>();

        // The first leg uses MoveStep equal to MoveSpeed whatever its length; only later legs are
        // rescaled in Update.
        _moveObjects = Array.ConvertAll(backgrounds, x => new MoveObject
        {
            MoveTransf = x.transform,
            MoveAnchor = x.transform.position,

            LastTarget = x.transform.position,
            MoveTarget = GetNewTarget(x.transform.position, UnityEngine.Random.value > 0.5f, UnityEngine.Random.value > 0.5f),
            MoveFactor = 0f,
            MoveStep = MoveSpeed
        });

        _moveObjectsCount = _moveObjects.Length;
        _moveDistance = MoveDistance.magnitude;
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        
        for (int i = 0; i < _moveObjectsCount; i++)
        {
            if (_moveObjects[i].MoveFactor < 1f)
            {
                _moveObjects[i].MoveFactor += _moveObjects[i].MoveStep * deltaTime;
                _moveObjects[i].MoveTransf.position = Vector3.Lerp(_moveObjects[i].LastTarget, _moveObjects[i].MoveTarget, Easing.Evaluate(_moveObjects[i].MoveFactor));
            }
            else
            {
                // The new leg starts from the finished target, and it is measured around the
                // anchor, not around the last target, so sprites never drift away.
                _moveObjects[i].LastTarget = _moveObjects[i].MoveTarget;
                // Goes up when the finished target was below the anchor and down otherwise, so the
                // vertical side alternates on every leg.
                _moveObjects[i].MoveTarget = GetNewTarget(_moveObjects[i].MoveAnchor, (_moveObjects[i].LastTarget.y < _moveObjects[i].MoveAnchor.y), (UnityEngine.Random.value > 0.5f));
                // Step is the leg length over the MoveDistance diagonal, times MoveSpeed, so
                // longer legs finish sooner. With MoveSpeed 1, a leg as long as the diagonal takes
                // one second, and one half that long takes two.
                _moveObjects[i].MoveStep = (_moveObjects[i].MoveTarget - _moveObjects[i].LastTarget).magnitude / _moveDistance * MoveSpeed;
                _moveObjects[i].MoveFactor = 0f;
            }
        }
    }

    /// <summary>
    /// Moves the anchor by 50% to 100% of MoveDistance on each axis in the chosen directions and
    /// keeps z. For example, MoveDistance (2, 1), right and up, with random values 0 and 1 gives
    /// the anchor plus (1, 1).
    /// </summary>
    private Vector3 GetNewTarget(Vector3 anchor, bool up, bool right)
    {
        return new Vector3(anchor.x + (UnityEngine.Random.value * 0.5f + 0.5f) * (right ? 1f : -1f) * MoveDistance.x, anchor.y + (UnityEngine.Random.value * 0.5f + 0.5f) * (up ? 1f : -1f) * MoveDistance.y, anchor.z);
    }
}
