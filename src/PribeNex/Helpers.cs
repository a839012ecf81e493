using System.Collections.Generic;

namespace PribeNex
{
    public static class Helpers
    {
        /// <summary>
        /// Returns a reversed copy, so the caller may remove from the original while iterating it.
        /// </summary>
        public static List<T> Reverse<T>(List<T> list)
        {
            List<T> copy = new List<T>(list);
            copy.Reverse();
            return copy;
        }
    }
}
