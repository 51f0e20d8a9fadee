/*
 * Raw data reader for the Generic sensor that only supplies the default request for a hardware
 * type. All other behaviour comes from ReadRawDataProcessorBase.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors
{
    internal class ReadRawDataProcessor :
            ReadRawDataProcessorBase
    {
        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ;
        }

        /// <summary>
        /// "HighPerformance" gets the HP default. "StandardPerformance" and any other string,
        /// including an unknown one, get the SP default.
        /// </summary>
        protected override CoMoRawDataRequest GetDefaultRequest(string hardwareType)
        {
            switch (hardwareType)
            {
                case "HighPerformance":
                    return CoMoGenericSensorUtils.BuildDefaultHPRawDataRequest();
                case "StandardPerformance":
                    return CoMoGenericSensorUtils.BuildDefaultSPRawDataRequest();
                default:
                    return CoMoGenericSensorUtils.BuildDefaultSPRawDataRequest();
            }
        }
    }
}
