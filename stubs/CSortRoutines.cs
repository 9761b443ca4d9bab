// Stand-in for the maker's general utility library: CSortRoutines, a stable in-place sort.
using System;
using System.Collections.Generic;

namespace PelviMexUtilities
{
    public static class CSortRoutines
    {
        /// <summary>
        /// Sorts List in place with Comparison. Items that compare equal keep their order.
        /// </summary>
        public static void InsertionSort<T>(List<T> List, Comparison<T> Comparison)
        {
            for (int i = 1; i < List.Count; i++)
            {
                T Item = List[i];
                int j = i - 1;
                // Only strictly greater items move up, so equal items stay in their order.
                while ((j >= 0) && (Comparison(List[j], Item) > 0))
                {
                    List[j + 1] = List[j];
                    j--;
                }
                List[j + 1] = Item;
            }
        }
    }
}
