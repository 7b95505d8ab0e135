/*
 * Announces entities through static events: Awake runs the subclass Init hook and then raises the
 * creation event, and destruction raises the other event. Despawn destroys the whole game object.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class BaseEntity : MonoBehaviour, IEntity
{
  public static event Action<BaseEntity> OnCreateEntity;
  public static event Action<BaseEntity> OnDestroyEntity;

  protected void Awake() {
    Init();

    OnCreateEntity?.Invoke(this);
  }

  protected void OnDestroy() {
    OnDestroyEntity?.Invoke(this);
  }

  protected virtual void Init() { }

  public virtual void Despawn()
  {
    Object.Destroy(gameObject);
  }
}
