/*
 * Extends the framework's observable collection with null-tolerant construction and bulk adding.
 * AddAll adds items one by one, so each one raises its own change notification.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public ObservableCollection()
        {
        }

        public ObservableCollection(IEnumerable<T> items) : base(items ?? Enumerable.Empty<T>())
        {
        }

        public bool HasAny => Count > 0;

        public void AddAll(IEnumerable<T> items)
        {
            foreach (var item in items ?? Enumerable.Empty<T>())
                Add(item);
        }
    }
}
