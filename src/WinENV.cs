using System;

namespace DorriVo
{
    internal static class WinENV
    {
        /// <summary>
        /// A random number from Min up to, but not including, Max; safe from several threads.
        /// </summary>
        internal static int GetRandomNumber(int Min, int Max)
        {
            return Random.Shared.Next(Min, Max);
        }
    }
}
