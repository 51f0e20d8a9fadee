/*
 * Binds the generic operational-config write to the battery-matrix request type.
 * CoMoEncoder.EncodeBatteryMatrixConfig produces the payload, and after the sensor answers,
 * listeners get OnBatteryConfigurationWriteSuccess, without the written configuration.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes the battery matrix configuration in packets sized from the MTU.
    /// </summary>
    internal class WriteBatteryMatrixConfigurationProcessor : WriteOperationalConfigProcessorBase<CoMoBatteryMatrixConfig, IWriteBatteryMatrixConfigurationListener>
    {
        public WriteBatteryMatrixConfigurationProcessor(BluetoothTransporter transporter)
            : base(transporter, RequestType.BatteryMatrix, CoMoEncoder.EncodeBatteryMatrixConfig, (p, config) => p.OnBatteryConfigurationWriteSuccess())
        {
        }
    }
}
