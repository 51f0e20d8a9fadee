/*
 * Fetches a SmartSensor's self-test with one ReadSelfTest request and decodes the joined answer
 * payload into a SmartSensorSelfTest.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    /// <summary>
    /// Runs a new self-test when asked to, else reads the last one.
    /// </summary>
    internal class ReadSelfTestProcessor : SmartSensorProcessor<bool, SmartSensorSelfTest, ISmartSensorProcessorListener>
    {
        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// No listener is called on success; the decoded result is only returned.
        /// </summary>
        protected override async Task<SmartSensorSelfTest> ExecuteAsync(bool newTest)
        {
            // BitConverter.GetBytes on a bool yields one byte, 1 for true and 0 for false. A
            // request for a new test is therefore sent as the request type, a zero flags byte,
            // then 1.
            return SmartSensorDecoder.BuildSelfTest(await RequestAsync(RequestType.ReadSelfTest, BitConverter.GetBytes(newTest)));
        }
    }
}
