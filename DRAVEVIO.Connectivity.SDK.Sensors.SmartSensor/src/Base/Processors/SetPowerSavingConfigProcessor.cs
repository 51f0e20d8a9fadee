/*
 * Writes a SmartSensor power saving configuration as a SetPowerSaving request. SmartSensorEncoder
 * encodes the weekly periods, and the base class sends them and signals success through OnWritten.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class SetPowerSavingConfigProcessor : WriteProcessorBase<SmartSensorPowerSavingConfig, ISetPowerSavingConfigListener>
    {
        public SetPowerSavingConfigProcessor(BluetoothTransporter transporter) : base(transporter, RequestType.SetPowerSaving)
        {
        }

        /// <summary>
        /// The whole config, including its week setup, is passed to the encoder without checks
        /// here.
        /// </summary>
        protected override byte[] Encode(SmartSensorPowerSavingConfig input) => SmartSensorEncoder.EncodePowerSaving(input);

        protected override void OnWritten(ISetPowerSavingConfigListener listener) => listener.OnPowerSavingConfigSet();
    }
}
