/*
 * Singleton error factory for the MSR REST transporter; it wraps each REST error in a
 * SensorErrorException unchanged and adds no MSR-specific translation.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Helpers;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi.Models;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Helpers
{
    internal class MSRSensorErrorFactory : ISensorErrorFactory
    {
        public static readonly MSRSensorErrorFactory Instance = new MSRSensorErrorFactory();

        /// <summary>
        /// The private constructor limits use to the Instance field.
        /// </summary>
        private MSRSensorErrorFactory()
        {

        }

        public SensorErrorException BuildSensorErrorException(RestErrorException restError)
        {
            return new SensorErrorException(restError);
        }
    }
}
