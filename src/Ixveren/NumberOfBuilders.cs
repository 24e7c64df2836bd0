/*
 * Holds one shared integer that any code in this assembly can read or set.
 */
namespace Ixveren
{
    static class NumberOfBuilders
    {
        /// <summary>
        /// Starts at zero until some code assigns it.
        /// </summary>
        public static int numberOfThreads;
    }
}
