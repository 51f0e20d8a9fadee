/*
 * Small LINQ-style helpers for sequences, collections and dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class EnumerableUtils
    {
        /// <summary>
        /// Joins the sequences in order; a null sequence counts as empty.
        /// </summary>
        public static IEnumerable<T> Concat<T>(params IEnumerable<T>[] sequences) =>
            sequences.Where(s => s != null).SelectMany(s => s);

        public static void Foreach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        public static void AddAll<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            // ToList snapshots the items first, so adding a list to itself turns [a, b] into [a,
            // b, a, b] instead of breaking enumeration.
            foreach (var item in items.ToList())
                collection.Add(item);
        }

        public static void Remove<T>(this ICollection<T> collection, Func<T, bool> predicate)
        {
            // Matches are copied out first, so no removal happens while Where is still enumerating
            // the same collection.
            foreach (var item in collection.Where(predicate).ToList())
                collection.Remove(item);
        }

        /// <summary>
        /// A missing key gives default, such as 0 or null, which looks the same as a stored
        /// default.
        /// </summary>
        public static TValue ValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary.TryGetValue(key, out var value) ? value : default;
    }
}
