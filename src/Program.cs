/*
 * Starts the server and blocks the main thread while pool threads work.
 */
using System.Threading;

namespace DorriVo
{
    internal static class Program
    {
        internal static void Main()
        {
            CaldaRia.Initialize();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
