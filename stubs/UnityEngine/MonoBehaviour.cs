// Stand-in for UnityEngine.MonoBehaviour: a behaviour that the player loop wakes, starts and
// updates through its methods found by name, and that runs coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Coroutine.Start(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) =>
            PlayerLoop.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
    }
}
