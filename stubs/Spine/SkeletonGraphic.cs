// Stand-in for Spine.Unity.SkeletonGraphic, the Spine renderer of an animated figure on a canvas:
// nothing is drawn; it keeps its animation state and skeleton.
namespace Spine.Unity
{
    public class SkeletonGraphic : UnityEngine.Behaviour
    {
        AnimationState animationState;
        Skeleton skeleton;

        public AnimationState AnimationState => animationState ??= new AnimationState();

        public Skeleton Skeleton => skeleton ??= new Skeleton();
    }
}
