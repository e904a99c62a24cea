// Stand-in for Spine.Skeleton: whether the figure is drawn mirrored.
namespace Spine
{
    public class Skeleton
    {
        public bool flipX;
    }
}
