// Stand-in for UnityEngine.Application.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// The system temp folder here; Unity gives a cache folder of the app's own.
        /// </summary>
        public static string temporaryCachePath => Path.GetTempPath();
    }
}
