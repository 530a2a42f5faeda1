// Stand-in for the Spine runtime's SkeletonAnimation, which can't be had here: it draws nothing and
// keeps the animation last set on each track.
using System.Collections.Generic;
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    public AnimationState state = new AnimationState();

    public class AnimationState
    {
        public Dictionary<int, string> tracks = new Dictionary<int, string>();
        public void SetAnimation(int trackIndex, string animationName, bool loop) => tracks[trackIndex] = animationName;
    }
}
