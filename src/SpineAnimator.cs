using Spine.Unity;
using UnityEngine;

/// <summary>
/// Plays a fighter's animations and wears its skin through the Spine skeleton on its sprite.
/// </summary>
public class SpineAnimator : MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;

    private string currentAnim;

    /// <summary>
    /// Plays anim on a loop. States call this every frame, so the animation already playing is
    /// left running rather than restarted.
    /// </summary>
    public void Play(string anim)
    {
        Play(anim, true);
    }

    public void Play(string anim, bool loop)
    {
        if (anim == currentAnim)
        {
            return;
        }
        currentAnim = anim;
        skeletonAnimation.AnimationState.SetAnimation(0, anim, loop);
    }

    /// <summary>
    /// True once the current animation has played to its end.
    /// </summary>
    public bool isComplete
    {
        get
        {
            Spine.TrackEntry entry = skeletonAnimation.AnimationState.GetCurrent(0);
            return entry != null && entry.IsComplete;
        }
    }

    public void ChangeSkin(string skin)
    {
        skeletonAnimation.Skeleton.SetSkin(skin);
        skeletonAnimation.Skeleton.SetSlotsToSetupPose();
    }
}
