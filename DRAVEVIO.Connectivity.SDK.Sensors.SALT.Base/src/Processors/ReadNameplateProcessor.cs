/*
 * Reads a SALT device's nameplate over Bluetooth. The cartridge size and lubrication schedule
 * variables are read in turn as hex text, decoded into a SALTNameplate, announced to the listeners
 * and returned. The input is not used.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    /// <summary>
    /// Reads the two nameplate variables that WriteNameplateProcessor writes from the request:
    /// cartridge size and lubrication schedule.
    /// </summary>
    internal class ReadNameplateProcessor : SALTProcessor<object, SALTNameplate, IReadNameplateListener>
    {
        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// The parameter is ignored because both reads need no arguments.
        /// </summary>
        protected override async Task<SALTNameplate> ExecuteAsync(object _)
        {
            // The initializer awaits each read before the next one starts, so LCSize is always
            // read before TimeSetting. If either read or decode throws, the method ends before any
            // listener is called.
            var nameplate = new SALTNameplate
            {
                CartridgeSize = (SALTCartridgeSize)SALTDecoder.HexStringToByte(await Transporter.ReadVariableAsync(SALTVariableType.LCSize)),
                LubricationSchedule = SALTDecoder.HexStringToLubricationSchedule(await Transporter.ReadVariableAsync(SALTVariableType.TimeSetting))
            };
            // Listeners hear of success only once both values are decoded.
            Listeners.DispatchEvents(p => p.OnReadNameplateSuccess(nameplate));
            return nameplate;
        }
    }
}
