/*
 * Shortcuts over DbMapper: one maps a single object, and the other maps a sequence into List<T>.
 */
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Utils
{
    public static class MapUtils
    {
        public static T Map<T>(this object obj)
        {
            return DbMapper.Map<T>(obj);
        }

        /// <summary>
        /// For a sequence argument, C# prefers this overload over the object one.
        /// </summary>
        public static List<T> Map<T>(this System.Collections.IEnumerable objs)
        {
            return DbMapper.Map<List<T>>(objs);
        }
    }
}
