/*
 * Animator state behaviour that, on entering its state, plays a Spine clip chosen by an integer
 * Animator parameter. The Spine animation component is looked up among the Animator's children on
 * first entry and cached for every later entry.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class SpineStanceAnimationBehavior : StateMachineBehaviour {

    public string[] stanceAnimationClips;
    public string stanceParamName = "Stance";
    public int layer = 0;
    public float timeScale = 1.0f;
    public float exitTime = 0.85f;

    float normalizedTime = 0;
    public bool loop = false;
    IAnimationStateComponent skeletonAnimation;
    Spine.AnimationState spineAnimationState;
    TrackEntry trackEntry;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        int stance = animator.GetInteger(stanceParamName);

        if (skeletonAnimation == null) {
            skeletonAnimation = animator.GetComponentInChildren<IAnimationStateComponent>();
            spineAnimationState = skeletonAnimation.AnimationState;
        }

        // The Stance value indexes stanceAnimationClips directly, so it must lie between 0 and
        // Length - 1. For example, Stance 2 plays the third clip name on track number layer,
        // replacing whatever that track was playing.
        trackEntry = spineAnimationState.SetAnimation(layer, stanceAnimationClips[stance], loop);
        trackEntry.TimeScale = timeScale;

        normalizedTime = 0;
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
}
