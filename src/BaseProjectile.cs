using GameEngine.Core.Memento;
using GameEngine.Core.ObjectPool;
using UnityEngine;

/// <summary>
/// Base class with all basic components for projectiles
/// </summary>
public class BaseProjectile : MonoBehaviour, IPoolObject, IOriginator
{
    [Header("Movement")]
    /// if true, the projectile will rotate in the x axis to match its direction
    [SerializeField] protected bool _faceDirection = true;
    [SerializeField] protected float _speed;
    [SerializeField] protected float _acceleration;
    /// the level based distance after which projectile gets destroyed
    [SerializeField] protected float _maxDistance = 6f;
    /// if true, the spawner can change the direction of this projectile
    [SerializeField] protected bool _directionCanBeChangedBySpawner = true;
    /// the scale values used to flip the projectile
    [SerializeField] protected Vector3 _flipValue = new Vector3(-1f, 1f, 1f);
    /// whether this projectile prefab is facing left or right by default
    [SerializeField] protected bool _projectileIsFacingRight = true;
    [Header("Damage")]
    /// the damage caused by the projectile
    [SerializeField] protected Damage _damage;
    [SerializeField] protected bool _damagePlayer = true;

    protected Vector3 _movement;
    protected Vector3 _direction;
    protected Vector3 _startPoint;
    protected Weapon _weapon;

    /// whether this projectile prefab is facing left or right by default
    protected bool _facingRightInitially;
    
    protected Vector3 _initialLocalScale;
    
    protected float _initialSpeed;
    protected bool _destroyed;
    
    protected bool _started;

    

    /// <summary>
    /// Sets the weapon that spawned this projectile
    /// </summary>
    /// <param name="newWeapon">The weapon that spawned this projectile</param>
    public void SetWeapon(Weapon newWeapon)
    {
        _weapon = newWeapon;
    }

    /// <summary>
    /// Sets the direction of the spawned projectile and orients in accordingly
    /// </summary>
    /// <param name="newDirection">New direction.</param>
    public void SetDirection(Vector3 newDirection, bool spawnerIsFacingRight = true)
    {
        if (_directionCanBeChangedBySpawner)
        {
            _direction = newDirection;
        }
        // The flip happens even when the spawner may not change the direction. Flip multiplies the
        // scale, so two flips cancel out.
        if (_projectileIsFacingRight != spawnerIsFacingRight)
        {
            Flip();
        }
    }

    /// <summary>
    /// Sets the rotation of the spawned projectile (from the spawner)
    /// </summary>
    /// <param name="newRotation">New rotation.</param>
    public void SetRotation(Quaternion newRotation)
    {
        if (_faceDirection)
        {
            transform.rotation = newRotation;
        }
    }
    

    /// <summary>
    /// Current position of the projectile
    /// </summary>
    /// <returns>The position.</returns>
    public Vector3 Position => transform.position;

    public Vector3 Direction => _direction;

    

    /// <summary>
    /// At Awake(), we initialize the projectile
    /// </summary>
    protected void Awake()
    {
        Init();
    }
    protected void OnEnable()
    {
        SetInitial();
    }

    /// <summary>
    /// On Update, we move our projectile
    /// </summary>
    protected void Update()
    {
        Movement();
    }
    
    /// <summary>
    /// When our projectile enters a trigger zone, we damage what can be damaged or despawn
    /// </summary>
    /// <param name="col">Collider2D.</param>
    protected virtual void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            // The projectile despawns only when TakeDamage reports a hit. With _damagePlayer off,
            // it passes through players.
            if (_damagePlayer && col.GetComponent<IDamageable>() is { } playerDamageable)
            {
                if (playerDamageable.TakeDamage(_damage, gameObject, transform.position))
                    Despawn();
            }

            // The return keeps player and enemy contacts from reaching the despawn below, even
            // when no damage was dealt.
            return;
        }
        if (col.CompareTag("Enemy"))
        {
            if (col.GetComponent<IDamageable>() is { } enemyDamageable)
            {
                if (enemyDamageable.TakeDamage(_damage, gameObject, transform.position))
                    Despawn();
            }
            return;
        }
        // Any other trigger, such as a wall, despawns the projectile.
        Despawn();
    }

    protected void OnDestroy()
    {
        _destroyed = true;
    }


    /// <summary>
    /// Initialization.
    /// </summary>
    protected virtual void Init()
    {
        // Prefab defaults are cached once in Awake. SetInitial restores them on every enable, so a
        // pooled projectile starts without leftover speed or flip.
        _facingRightInitially = _projectileIsFacingRight;
        _initialSpeed = _speed;
        _initialLocalScale = transform.localScale;
        _destroyed = false;
    }

    /// <summary>
    /// Every frame, the projectile moves at Speed / 10 * Time.deltatime in its direction
    /// </summary>
    protected virtual void Movement()
    {
        // The start point is taken on the first Update, not at spawn, so a position set after
        // enabling still counts. OnPoolEnter clears _started for the next launch.
        if (!_started)
        {
            _startPoint = transform.position;
            _started = true;
        }

        // Each frame moves speed/10 units per second, scaled by the length of _direction, which is
        // not normalized here. For example, speed 50 with deltaTime 0.02 moves 0.1 along a unit
        // direction.
        _movement = _direction * (_speed / 10f) * Time.deltaTime;
        transform.Translate(_movement);
        // Acceleration is applied after the move, so it takes effect next frame. A negative value
        // slows the projectile, and nothing stops it dropping below zero.
        _speed += _acceleration * Time.deltaTime;
        if (_maxDistance > 0)
        {
            // Compares squared lengths so no square root is needed. The default 6 becomes 36. A
            // _maxDistance of zero or less turns off this distance despawn.
            if ((transform.position - _startPoint).sqrMagnitude > _maxDistance * _maxDistance)
            {
                Despawn();
            }
        }
    }

    /// <summary>
    /// Called when hitting something, this method handles projectile despawn
    /// </summary>
    protected virtual void Despawn()
    {
        LastPool.Push(this);
    }


    /// <summary>
    /// Flips the model.
    /// </summary>
    protected virtual void Flip()
    {
        transform.localScale = Vector3.Scale(transform.localScale, _flipValue);
    }

    protected virtual void SetInitial()
    {
        _speed = _initialSpeed;
        _projectileIsFacingRight = _facingRightInitially;
        transform.localScale = _initialLocalScale;
    }

    #region IPoolObject

    public IPool LastPool { get; set; }

    /// <summary>
    /// The projectile is deactivated before pooling, and _started is cleared so the next launch
    /// records a new start point.
    /// </summary>
    public virtual void OnPoolEnter()
    {
        if (gameObject.activeSelf)
            gameObject.SetActive(false);
        _started = false;
    }

    public virtual void OnPoolExit()
    {
        gameObject.SetActive(true);
    }
    #endregion

    public void Destroy()
    {
        // _destroyed is set in OnDestroy, so this skips objects Unity has already destroyed.
        if (!_destroyed)
            Destroy(gameObject);
    }

    /// <summary>
    /// Only position and rotation are saved. Speed, direction and scale are not restored.
    /// </summary>
    public struct Memento : IMemento
    {
        public Vector3 position;
        public Quaternion rotation;

        public Memento(BaseProjectile originator)
        {
            position = originator.transform.position;
            rotation = originator.transform.rotation;
        }

        public void Restore(IOriginator originator)
        {
            BaseProjectile pr = (BaseProjectile)originator;

            pr.transform.position = position;
            pr.transform.rotation = rotation;
        }
    }
    
    public IMemento GetState()
    {
        return new Memento(this);
    }
    
    public void SetState(IMemento state)
    {
        state.Restore(this);
    }
}
