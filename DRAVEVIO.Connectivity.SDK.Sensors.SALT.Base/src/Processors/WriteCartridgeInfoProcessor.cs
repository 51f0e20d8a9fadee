/*
 * Stores cartridge details on a SALT sensor as three separate variable writes in a fixed order.
 * Each write is a full request and reply through VariableExtensions, and listeners are notified
 * after the last one.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    /// <summary>
    /// Writes cartridge size, lubrication schedule and the date of the last exchange; the first
    /// refused write ends the command with its error.
    /// </summary>
    internal class WriteCartridgeInfoProcessor : SALTProcessor<SALTCartridgeInfo, bool, IWriteCartridgeInfoListener>
    {
        public WriteCartridgeInfoProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SALTCartridgeInfo request)
        {
            // The cast of the cartridge size enum keeps only its low byte, which is written with
            // the single-byte length.
            await Transporter.WriteVariableAsync(SALTVariableType.LCSize, SensorConstants.ByteLength, SALTEncoder.EncodeByte((byte)request.CartridgeSize));
            await Transporter.WriteVariableAsync(SALTVariableType.TimeSetting, SensorConstants.ByteLength, SALTEncoder.EncodeLubricationSchedule(request.LubricationSchedule));
            // The date goes with DateLength rather than ByteLength, so each encoded value is
            // paired with its own length constant.
            await Transporter.WriteVariableAsync(SALTVariableType.LastExchange, SensorConstants.DateLength, SALTEncoder.EncodeDateTimeValue(request.LastExchange));
            // This is reached only when all three writes have returned; after an earlier failure,
            // the variables already written stay in place on the sensor.
            Listeners.DispatchEvents(p => p.OnWriteCartridgeInfoSuccess());
            return true;
        }
    }
}
