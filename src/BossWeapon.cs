/*
 * BossArea starts with the boss camera, boss, back wall and victory hitbox hidden and the AI brain
 * off. StartBoss raises a BossStart event and runs a coroutine that locks player input, shows the
 * camera, boss and wall, waits PreviewDuration seconds, then unlocks input and turns the brain on.
 * When the boss's Health reports death, it raises BossEnd, reveals the victory hitbox and disables
 * the turret animator and button. BossWeapon spawns a pooled VFX projectile and tweens it in a
 * straight line with DOTween.
 */
using Cinemachine;
using DG.Tweening;
using Misc.VFX;
using MoreMountains.CorgiEngine;
using UnityEngine;
using UnityEngine.Events;

public class BossArea : MonoBehaviour
{
    public CinemachineVirtualCamera VCam;
    public Character Boss;
    public AIBrain BossBrain;
    public GameObject BackWall;
    public GameObject VictoryHitbox;
    
    public Animator TurretAnimator;
    public Assets.Scripts.Game.Environment.Button TurretButton;
    
    public float PreviewDuration = 3;

    private void Awake()
    {
        VCam.gameObject.SetActive(false);
        Boss.gameObject.SetActive(false);
        BackWall.gameObject.SetActive(false);
        VictoryHitbox.SetActive(false);
        BossBrain.BrainActive = false;
        // Subscribed in Awake, so death is handled even before StartBoss runs.
        Boss.GetComponent<Health>().OnDeath += () => 
        {
            GameEngine.Events.EventManager.TriggerEvent(new GameEngine.Events.LevelEvent(GameEngine.Events.LevelEvent.EventTypes.BossEnd));
            VictoryHitbox.SetActive(true);
            TurretAnimator.enabled = false;
            TurretButton.ButtonDisabled = true;
        };        
    }

    public void StartBoss()
    {    
        GameEngine.Events.EventManager.TriggerEvent(new GameEngine.Events.LevelEvent(GameEngine.Events.LevelEvent.EventTypes.BossStart));
        StartCoroutine(BossRoutine());
    }

    private System.Collections.IEnumerator BossRoutine()
    {
        GameEngine.GameInput.PlayerInput.Instance.LockInput();
        VCam.gameObject.SetActive(true);
        Boss.gameObject.SetActive(true);
        BackWall.gameObject.SetActive(true);
        
        // Input stays locked and the brain stays off for the whole preview; with the default it
        // lasts 3 seconds.
        yield return new WaitForSeconds(PreviewDuration);
        
        GameEngine.GameInput.PlayerInput.Instance.UnlockInput();
        BossBrain.BrainActive = true;
    }
}

public class BossWeapon : MonoBehaviour
{    
    public ParticleSystem ShootPS;
    public VFXEffect Projectile;
    public Transform ProjectileStart;
    public Transform ProjectileAim;

    public float ProjectileDist = 10;
    public float ProjectileDuration = 1;
    public AnimationCurve ProjectileCurve = AnimationCurve.Linear(0, 0, 1, 1);

    public UnityEvent OnShoot;

    public void Shoot()
    {
        Shoot(ProjectileAim.position);
    }

    public void Shoot(Vector3 target)
    {
        OnShoot.Invoke();

        ShootPS.Play();
        // Only the direction is used: the projectile always travels ProjectileDist from the start,
        // so with a target 3 units away and a distance of 10 it flies 7 units past it.
        var dir = (target - ProjectileStart.position).normalized;

        var proj = Projectile.Spawn(ProjectileStart.position);
        proj.SetPlaying(true);
        // The collider is re-enabled on each shot because the completion callback turns it off.
        proj.GetComponent<Collider2D>().enabled = true;

        proj.transform
        .DOMove(ProjectileStart.position + dir * ProjectileDist, ProjectileDuration)
        .SetEase(ProjectileCurve)
        .OnComplete(() =>
        {
            proj.SetPlaying(false);
            proj.ReleaseAfterDelay();
            proj.GetComponent<Collider2D>().enabled = false;
        }
        );
    }
}
