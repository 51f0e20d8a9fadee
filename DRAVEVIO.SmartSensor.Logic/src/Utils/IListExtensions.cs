/*
 * Keeps an IList sorted by inserting items at their ordered position, using a binary search that
 * follows the List<T>.BinarySearch return convention. The list must already be sorted by the same
 * comparer for either method to give correct positions.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class IListExtensions
    {
        public static int BinarySearch<T>(this IList<T> list, T value, IComparer<T> comparer)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }

            var lower = 0;
            var upper = list.Count - 1;

            while (lower <= upper)
            {
                // Written this way rather than (lower + upper) / 2 so the sum cannot overflow int
                // on very large lists.
                int middle = lower + (upper - lower) / 2;
                int comparisonResult = comparer.Compare(value, list[middle]);
                if (comparisonResult < 0)
                    upper = middle - 1;
                else if (comparisonResult > 0)
                    lower = middle + 1;
                else
                    return middle;
            }

            // When nothing matches, the complement of the insertion point is returned, which is
            // always negative. Example: searching [1,3,5] for 4 narrows to lower=2 and returns ~2
            // = -3.
            return ~lower;
        }

        public static void AddSorted<T>(this IList<T> list, T item, IComparer<T> comparer)
        {
            if (list.Count == 0)
            {
                list.Add(item);
                return;
            }
            // Fast path: an item not less than the last element is appended, so items equal to the
            // last one keep insertion order at the end.
            if (comparer.Compare(list[list.Count - 1], item) <= 0)
            {
                list.Add(item);
                return;
            }
            if (comparer.Compare(list[0], item) >= 0)
            {
                list.Insert(0, item);
                return;
            }
            // On a match, the item goes in just before the equal element the search found.
            // Otherwise ~index turns the result back into the insertion point.
            var index = list.BinarySearch(item, comparer);
            if (index < 0)
                index = ~index;
            list.Insert(index, item);
        }
    }
}
