// Stand-in for UnityEngine.WaitForSeconds: a coroutine's pause of game time.
namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
