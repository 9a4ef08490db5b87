// Stand-in for the Spine runtime (Spine, Spine.Unity), the skeletal animation plug-in: skeletons keep
// their skin, animation states keep the animation of each track and tick on Engine.FrameUpdate
// (scaled Time.deltaTime), firing Complete when an animation's duration has played. There are no
// bones, slots or meshes to pose or draw. Written for this project from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class BoneData
    {
        public string Name;

        public BoneData(string name)
        {
            Name = name;
        }
    }

    public class Skin
    {
        public string Name;

        public Skin(string name)
        {
            Name = name;
        }
    }

    public class Animation
    {
        public string Name;
        public float Duration;

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }
    }

    public class Event
    {
    }

    public class MeshAttachment
    {
    }

    // What a skeleton holds. The host may list its animations (with durations), skins and bones;
    // with no animations listed every name is an animation of DefaultAnimationDuration, and with no
    // skins listed every name is a skin.
    public class SkeletonData
    {
        public static float DefaultAnimationDuration = 0.5f;

        public List<Animation> Animations = new List<Animation>();
        public List<Skin> Skins = new List<Skin>();
        public List<BoneData> Bones = new List<BoneData>();

        public BoneData FindBone(string boneName)
        {
            return Bones.Find(b => b.Name == boneName);
        }

        public Animation FindAnimation(string animationName)
        {
            Animation found = Animations.Find(a => a.Name == animationName);
            if (found == null && Animations.Count == 0)
            {
                found = new Animation(animationName, DefaultAnimationDuration);
            }
            return found;
        }

        public Skin FindSkin(string skinName)
        {
            Skin found = Skins.Find(s => s.Name == skinName);
            if (found == null && Skins.Count == 0)
            {
                found = new Skin(skinName);
            }
            return found;
        }
    }

    public class Skeleton
    {
        internal Component owner;

        public Skeleton(SkeletonData data)
        {
            Data = data;
        }

        public SkeletonData Data { get; private set; }

        public Skin Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin skin = Data.FindSkin(skinName);
            if (skin == null)
            {
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            }
            Skin = skin;
        }

        // No slots to reset in the stand-in.
        public void SetSlotsToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        internal bool completed;

        public int TrackIndex { get; internal set; }

        public Animation Animation { get; internal set; }

        public bool Loop { get; internal set; }

        // Seconds this entry has played.
        public float TrackTime { get; internal set; }

        // True once the animation has played to its end (once per loop for a looping one).
        public bool IsComplete
        {
            get { return TrackTime >= Animation.Duration; }
        }

        public event AnimationState.TrackEntryDelegate Complete;

        internal void OnComplete()
        {
            if (Complete != null)
            {
                Complete(this);
            }
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        private static readonly List<AnimationState> ticking = new List<AnimationState>();

        private readonly SkeletonData data;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();
        internal Component owner;

        public AnimationState(SkeletonData data)
        {
            this.data = data;
        }

        // Raised for any track, after the entry's own Complete.
        public event TrackEntryDelegate Complete;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = data.FindAnimation(animationName);
            if (animation == null)
            {
                throw new ArgumentException("Animation not found: " + animationName, "animationName");
            }
            while (tracks.Count <= trackIndex)
            {
                tracks.Add(null);
            }
            TrackEntry entry = new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
            tracks[trackIndex] = entry;
            if (!ticking.Contains(this))
            {
                ticking.Add(this);
            }
            // The engine's Reset clears its hooks; hooking again here keeps exactly one subscription.
            Engine.FrameUpdate -= Tick;
            Engine.FrameUpdate += Tick;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public void Update(float delta)
        {
            foreach (TrackEntry entry in tracks.ToArray())
            {
                // A Complete handler may have replaced this entry already.
                if (entry == null || !tracks.Contains(entry))
                {
                    continue;
                }
                float duration = entry.Animation.Duration;
                float before = entry.TrackTime;
                entry.TrackTime = before + delta;
                bool completed;
                if (entry.Loop && duration > 0f)
                {
                    completed = Math.Floor(entry.TrackTime / duration) > Math.Floor(before / duration);
                }
                else
                {
                    completed = !entry.completed && entry.TrackTime >= duration;
                }
                if (completed)
                {
                    entry.completed = true;
                    entry.OnComplete();
                    if (Complete != null)
                    {
                        Complete(entry);
                    }
                }
            }
        }

        // A state whose owner was destroyed stops; one whose owner is inactive waits.
        private static void Tick()
        {
            foreach (AnimationState state in ticking.ToArray())
            {
                if (!ReferenceEquals(state.owner, null) && state.owner == null)
                {
                    ticking.Remove(state);
                    continue;
                }
                if (state.owner != null && !state.owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                state.Update(Time.deltaTime);
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        private SkeletonData skeletonData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null)
            {
                skeletonData = new SkeletonData();
            }
            return skeletonData;
        }
    }

    // Builds the skeleton and animation state of a component from its asset (a blank one if none)
    // on first use. A copy made by Instantiate builds its own.
    internal static class SkeletonParts
    {
        internal static Skeleton SkeletonOf(Component owner, ref Skeleton skeleton, SkeletonDataAsset asset)
        {
            if (skeleton == null || !ReferenceEquals(skeleton.owner, owner))
            {
                skeleton = new Skeleton(DataOf(asset));
                skeleton.owner = owner;
            }
            return skeleton;
        }

        internal static Spine.AnimationState StateOf(Component owner, ref Spine.AnimationState state, SkeletonDataAsset asset)
        {
            if (state == null || !ReferenceEquals(state.owner, owner))
            {
                state = new Spine.AnimationState(DataOf(asset));
                state.owner = owner;
            }
            return state;
        }

        private static SkeletonData DataOf(SkeletonDataAsset asset)
        {
            return asset != null ? asset.GetSkeletonData(true) : new SkeletonData();
        }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        private Skeleton skeleton;

        public Skeleton Skeleton
        {
            get { return SkeletonParts.SkeletonOf(this, ref skeleton, skeletonDataAsset); }
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        private Spine.AnimationState state;

        public Spine.AnimationState AnimationState
        {
            get { return SkeletonParts.StateOf(this, ref state, skeletonDataAsset); }
        }
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        private Skeleton skeleton;
        private Spine.AnimationState state;

        public Skeleton Skeleton
        {
            get { return SkeletonParts.SkeletonOf(this, ref skeleton, skeletonDataAsset); }
        }

        public Spine.AnimationState AnimationState
        {
            get { return SkeletonParts.StateOf(this, ref state, skeletonDataAsset); }
        }
    }

    public class SkeletonRendererInstruction
    {
    }
}
