// Stand-in for UnityEngine.ParticleSystem: nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play()
        {
        }
    }
}
