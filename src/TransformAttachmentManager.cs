/*
 * Makes transforms follow other transforms. On each physics step, every registered follower moves
 * to its target's position plus Offset and can optionally take the target's rotation. An entry is
 * dropped when its own transform or its target is destroyed, or when its own object is inactive
 * and UnattachIfTransformDisabled is set. Removals are collected in _objectsToRemove and applied
 * after the loop, because a List cannot change while foreach walks it. Init subscribes to the pool
 * manager so followers of a released pool object are detached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Misc.ObjectPool;
using UnityEngine;

[Serializable]
public class AttachedObject
{
    public Transform ThisTransform;
    public Transform TargetTransform;
    public Vector3 Offset;
    public bool CopyRotation;
    /// <summary>
    /// When true, an inactive follower is detached at the next physics step instead of being kept
    /// for later.
    /// </summary>
    public bool UnattachIfTransformDisabled = true;
}

public class TransformAttachmentManager : MonoSingleton<TransformAttachmentManager>
{
    /// <summary>
    /// Entries marked for removal. They are removed from _attachedObjects and cleared at the end of
    /// each FixedUpdate.
    /// </summary>
    private readonly List<AttachedObject> _objectsToRemove = new List<AttachedObject>();

    private List<AttachedObject> _attachedObjects = new List<AttachedObject>();

    protected override void Init()
    {
        base.Init();
        
        Misc.Singleton<PoolManager>.Instance.OnAfterRelease += HandlePoolObjectRelease;
    }

    private void FixedUpdate()
    {
        foreach (var attachedObj in _attachedObjects)
        {
            var thisTransform = attachedObj.ThisTransform;
            if (thisTransform == null ||
                ((attachedObj.UnattachIfTransformDisabled && !thisTransform.gameObject.activeInHierarchy) ||
                attachedObj.TargetTransform == null))
            {
                _objectsToRemove.Add(attachedObj);
                continue;
            }

            Vector3 targetPosition = attachedObj.TargetTransform.position + attachedObj.Offset;
            thisTransform.position = targetPosition;
            
            if (attachedObj.CopyRotation)
            {
                thisTransform.rotation = attachedObj.TargetTransform.rotation;
            }
        }

        foreach (var attachedObj in _objectsToRemove)
        {
            _attachedObjects.Remove(attachedObj);
        }
        _objectsToRemove.Clear();
    }

    public void AttachTransform(AttachedObject attachedObj)
    {
        // Attaching to an inactive target is ignored without any message.
        if (!attachedObj.TargetTransform.gameObject.activeInHierarchy)
            return;

        // Removing first keeps the same AttachedObject instance from being listed twice.
        Unattach(attachedObj);
        _attachedObjects.Add(attachedObj);
    }

    /// <summary>
    /// Both convenience overloads leave CopyRotation false. The one without an offset also leaves
    /// Offset at zero.
    /// </summary>
    public void AttachTransform(Transform thisTransform, Transform targetTransform, Vector3 offset, bool unattachOnDisable = true)
    {
        var attachedObj = new AttachedObject
        {
            ThisTransform = thisTransform,
            TargetTransform = targetTransform,
            Offset = offset,
            UnattachIfTransformDisabled = unattachOnDisable
        };
        
        AttachTransform(attachedObj);
    }

    public void AttachTransform(Transform thisTransform, Transform targetTransform, bool unattachOnDisable = true)
    {
        var attachedObj = new AttachedObject()
        {
            ThisTransform = thisTransform,
            TargetTransform = targetTransform,
            UnattachIfTransformDisabled = unattachOnDisable
        };
        
        AttachTransform(attachedObj);
    }


    public void Unattach(AttachedObject attachedObj)
    {
        // Matches by reference, so only this exact AttachedObject instance is removed.
        _attachedObjects.Remove(attachedObj);
    }

    public void UnattachTransform(Transform t)
    {
        // Matches by the follower's own transform. If that transform was attached through two
        // AttachedObject instances, only the first one is removed.
        var attachedObj = _attachedObjects.FirstOrDefault(o => o.ThisTransform == t);
        if (attachedObj != null)
        {
            _attachedObjects.Remove(attachedObj);
        }
    }

    /// <summary>
    /// Only marks entries. They are still moved once more in the next FixedUpdate and are removed
    /// at its end.
    /// </summary>
    public void UnattachAllFrom(Transform from)
    {
        foreach (var attachedObj in _attachedObjects)
        {
            if (attachedObj.TargetTransform == from)
            {
                _objectsToRemove.Add(attachedObj);
            }
        }
    }

    private void HandlePoolObjectRelease(IPoolObject poolObj)
    {
        // Detaches everything that follows the released pool object.
        UnattachAllFrom(poolObj.gameObject.transform);
    }
}
