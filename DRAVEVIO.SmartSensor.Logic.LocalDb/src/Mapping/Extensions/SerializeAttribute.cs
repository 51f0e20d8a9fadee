using System;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions
{
    /// <summary>
    /// Marks a byte[] column of a Db model that stores the same-named member of the app model as
    /// JSON; the type is what the blob is read back into.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SerializeAttribute : Attribute
    {
        public SerializeAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }
}
