// Stand-in for UnityEngine.Coroutine: a running IEnumerator of a MonoBehaviour. It runs to its
// first yield at once; null or a number waits a frame, WaitForSeconds its time, WaitForEndOfFrame
// the end of the frame. It is dropped when its object goes inactive.
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal int frame;
        internal float resumeAt;
        internal bool endOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            PlayerLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Step()
        {
            if (!owner || !owner.gameObject.activeInHierarchy || !routine.MoveNext())
            {
                PlayerLoop.coroutines.Remove(this);
                return;
            }
            frame = PlayerLoop.frameCount + 1;
            endOfFrame = routine.Current is WaitForEndOfFrame;
            resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        internal bool Due(bool atEndOfFrame) =>
            atEndOfFrame ? endOfFrame : !endOfFrame && PlayerLoop.frameCount >= frame && Time.time >= resumeAt;
    }
}
