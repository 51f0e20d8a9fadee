using System;

namespace DRAVEVIO.SmartSensor.Common.Network.Service.Apis.Helpers
{
    /// <summary>
    /// Marks a call whose request and response bodies stay out of the log (credentials, pictures, firmware files).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DoNotLogContentAttribute : Attribute
    {
    }
}
