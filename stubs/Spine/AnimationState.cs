// Stand-in for Spine.AnimationState: the animation set on each track.
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        readonly Dictionary<int, string> tracks = new Dictionary<int, string>();

        public void SetAnimation(int trackIndex, string animationName, bool loop) => tracks[trackIndex] = animationName;
    }
}
