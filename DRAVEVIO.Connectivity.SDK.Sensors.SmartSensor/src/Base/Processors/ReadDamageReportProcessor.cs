/*
 * Reads the damage report from a SmartSensor: RequestAsync sends a ReadDamageReport request and
 * awaits the reply, which SmartSensorDecoder turns into a report model.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class ReadDamageReportProcessor : SmartSensorProcessor<object, SmartSensorDamageReport, IReadDamageReportListener>
    {
        public ReadDamageReportProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<SmartSensorDamageReport> ExecuteAsync(object input)
        {
            var result = SmartSensorDecoder.BuildDamageReport(await RequestAsync(RequestType.ReadDamageReport));
            // Listeners get the same decoded instance that the method returns, and the callbacks
            // run before it is returned.
            Listeners.DispatchEvents(p => p.OnDamageReportRead(result));
            return result;
        }
    }
}
