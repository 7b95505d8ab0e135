/*
 * Fires on a fixed timer for as long as the object lives: a coroutine started in Awake waits the
 * interval and calls Shoot, which plays feedback, spawns a pooled effect and tweens it in a
 * straight line before switching it off.
 */
using Misc.VFX;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.Events;

public class FlyingTurret : MonoBehaviour
{
    public Animator Animator;
    public ParticleSystem ShootPS;
    public VFXEffect Projectile;
    public Transform ProjectileStart;
    public Transform ProjectileAim;
    public UnityEvent OnShoot;
    
    public float ShootingInterval = 2f;
    public float ProjectileDist = 3f;
    public float ProjectileDuration = 1f;
    public AnimationCurve ProjectileCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    private void Awake()
    {
        StartCoroutine(ShootingRoutine());
    }

    private IEnumerator ShootingRoutine()
    {
        while (true)
        {
            // The wait comes first, so the first shot lands one full interval after Awake.
            yield return new WaitForSeconds(ShootingInterval);
            Shoot();
        }
    }

    public void Shoot()
    {
        OnShoot.Invoke();
        ShootPS.Play();
        Animator.SetTrigger("Shoot");

        var vec = (ProjectileAim.position - ProjectileStart.position).normalized;
        var proj = Projectile.Spawn(ProjectileStart.position);
        proj.SetPlaying(true);
        proj.GetComponent<Collider2D>().enabled = true;
        // The collider is live only while the tween runs; OnComplete turns it off and hands the
        // effect back for delayed release.
        proj.transform.DOMove(ProjectileStart.position + vec * ProjectileDist, ProjectileDuration).SetEase(ProjectileCurve).OnComplete(() =>
        {
            proj.SetPlaying(false);
            proj.ReleaseAfterDelay();
            proj.GetComponent<Collider2D>().enabled = false;
        } );
    }
}
