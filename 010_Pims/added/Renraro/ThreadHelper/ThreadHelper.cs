using System.Threading;

namespace Renraro.ThreadHelper
{
    /// <summary>Knows the program's main (UI) thread.</summary>
    public static class ThreadHelper
    {
        public static Thread MainThread { get; private set; }

        /// <summary>Called first in Main: the calling thread is the main thread.</summary>
        public static void Init()
        {
            MainThread = Thread.CurrentThread;
        }
    }
}
