/*
 * Same firing sequence as the timed flying turret, but runs only when Shoot is called from
 * outside: it raises OnShoot, plays the particles and animation, then tweens a pooled projectile
 * from the start point toward the aim point.
 */
using Misc.VFX;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class Turret : MonoBehaviour
{
    public Animator Animator;
    public ParticleSystem ShootPS;
    public VFXEffect Projectile;
    public Transform ProjectileStart;
    public Transform ProjectileAim;
    public UnityEvent OnShoot;
    
    public float ProjectileDist = 3f;
    public float ProjectileDuration = 1f;
    public AnimationCurve ProjectileCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    public void Shoot()
    {
        OnShoot.Invoke();
        ShootPS.Play();
        Animator.SetTrigger("Shoot");

        var vec = (ProjectileAim.position - ProjectileStart.position).normalized;
        var proj = Projectile.Spawn(ProjectileStart.position);
        proj.SetPlaying(true);
        proj.GetComponent<Collider2D>().enabled = true;
        // Travel is ProjectileDist units toward the aim point whatever its distance; the collider
        // is disabled again when the tween ends.
        proj.transform.DOMove(ProjectileStart.position + vec * ProjectileDist, ProjectileDuration).SetEase(ProjectileCurve).OnComplete(() =>
        {
            proj.SetPlaying(false);
            proj.ReleaseAfterDelay();
            proj.GetComponent<Collider2D>().enabled = false;
        } );
    }
}
