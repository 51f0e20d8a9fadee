/*
 * Converts objects to UTF-8 JSON bytes and back with Newtonsoft.Json. Null input gives null in
 * both directions, and data that fails to deserialize is logged and also gives null. Bytes from
 * Serialize read back when Deserialize is given the same type.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Text;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb
{
    public static class ByteArraySerializer
    {
        /// <summary>
        /// Resolved once, when the class is first used, so IAppLogger must be registered with
        /// DependencyManager before then.
        /// </summary>
        private static readonly IAppLogger _logger = DependencyManager.Resolve<IAppLogger>();
        public static byte[] Serialize<T>(T obj)
        {
            if (obj == null)
            {
                return null;
            }
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj));
        }
        public static object Deserialize(byte[] data, Type type)
        {
            if (data == null || type == null)
                return null;

            using (var stream = new MemoryStream(data))
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                try
                {
                    // The result is typed as object, so callers cast it to the type they passed.
                    return JsonSerializer.Create().Deserialize(reader, type);
                }
                catch (Exception e)
                {
                    _logger.Log("Error trying to deserialize data into type: " + type.Name + "\n" + e.ToString(), Microsoft.Extensions.Logging.LogLevel.Error);
                }
                return null;
            }
        }
    }
}
