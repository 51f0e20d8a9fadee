/*
 * Holds the GUID of the service that groups every SALT characteristic.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants
{
    internal static class Services
    {
        public static readonly Guid SALTService = Guid.Parse("0000FEFB-0000-1000-8000-00805F9B34FB");
    }
}
