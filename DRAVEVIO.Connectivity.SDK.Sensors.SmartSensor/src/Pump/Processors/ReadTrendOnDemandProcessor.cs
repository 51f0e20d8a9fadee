/*
 * Asks the sensor for an immediate measurement and decodes the reply with the pump trend decoder.
 * It returns exactly one record or raises InvalidResponse.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    /// <summary>
    /// Has the sensor measure now and answer with the one record.
    /// </summary>
    internal class ReadTrendOnDemandProcessor : SmartSensorProcessor<object, PumpSensorTrend, ISmartSensorProcessorListener>
    {
        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<PumpSensorTrend> ExecuteAsync(object input)
        {
            // The decoded reply may hold several records, but only the first is kept; an empty
            // result gives null.
            var trend = PumpSensorDecoder.BuildTrends(await RequestAsync(RequestType.ReadTrendOnDemand)).FirstOrDefault();
            if (trend == null)
                ThrowErrorEvents(new SmartSensorError(SmartSensorErrorType.InvalidResponse));
            return trend;
        }
    }
}
