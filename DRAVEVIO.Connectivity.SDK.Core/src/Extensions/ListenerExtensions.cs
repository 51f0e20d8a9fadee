using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    public static class ListenerExtensions
    {
        /// <summary>
        /// Calls the action on every listener, on a copy of the list so a listener may register
        /// others while being called.
        /// </summary>
        public static void DispatchEvents<T>(this IEnumerable<T> listeners, Action<T> action)
        {
            foreach (var listener in listeners.ToList())
                action(listener);
        }
    }
}
