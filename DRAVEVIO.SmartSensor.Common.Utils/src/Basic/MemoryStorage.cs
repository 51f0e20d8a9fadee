using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Items kept in memory for the app's lifetime, shared through the container.
    /// </summary>
    public class MemoryStorage<T>
    {
        public List<T> Items { get; } = new List<T>();
    }
}
