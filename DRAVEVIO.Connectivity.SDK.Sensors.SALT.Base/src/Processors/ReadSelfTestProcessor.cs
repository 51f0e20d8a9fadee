/*
 * Collects a SALT device's self-test snapshot over Bluetooth. Eleven variables are read one at a
 * time as hex text: schedule, minimum and maximum temperature, software version, battery level,
 * last and next exchange, RSSI, both dispense values and the purge count. Each is decoded by the
 * SALTDecoder method for its type into a SALTSelfTest, which goes to the listeners and then back
 * to the caller.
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
    /// Reads the self-test variables one after the other and decodes each from its hex text.
    /// </summary>
    internal class ReadSelfTestProcessor : SALTProcessor<object, SALTSelfTest, IReadSelfTestListener>
    {
        public ReadSelfTestProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// The input is ignored.
        /// </summary>
        protected override async Task<SALTSelfTest> ExecuteAsync(object _)
        {
            // Each read is awaited before the next is sent, so one call makes eleven round trips
            // in the listed order. If any read or decode throws, the remaining reads are skipped
            // and no listener hears of it. Temperatures and RSSI decode as signed bytes, battery
            // level and purge count as ushort, and the dispense values as single.
            var selfTest = new SALTSelfTest
            {
                LubricationSchedule = SALTDecoder.HexStringToLubricationSchedule(await ReadAsync(SALTVariableType.TimeSetting)),
                MinTemperature = SALTDecoder.HexStringToSByte(await ReadAsync(SALTVariableType.MinimumTemperature)),
                MaxTemperature = SALTDecoder.HexStringToSByte(await ReadAsync(SALTVariableType.MaximumTemperature)),
                SWVersion = SALTDecoder.HexStringToFWVersion(await ReadAsync(SALTVariableType.SoftwareVersion)),
                BatteryLevel = SALTDecoder.HexStringToUShort(await ReadAsync(SALTVariableType.BatteryLevel)),
                LastExchange = SALTDecoder.HexStringToDateTime(await ReadAsync(SALTVariableType.LastExchange)),
                NextExchange = SALTDecoder.HexStringToDateTime(await ReadAsync(SALTVariableType.NextExchange)),
                RSSI = SALTDecoder.HexStringToSByte(await ReadAsync(SALTVariableType.Rssi)),
                OverallDispenseValue = SALTDecoder.HexStringToSingle(await ReadAsync(SALTVariableType.OverallDispenseValue)),
                DispenseValue = SALTDecoder.HexStringToSingle(await ReadAsync(SALTVariableType.DispenseValue)),
                PurgeCount = SALTDecoder.HexStringToUShort(await ReadAsync(SALTVariableType.PurgeCount))
            };
            // This dispatch runs only after all eleven values are decoded.
            Listeners.DispatchEvents(p => p.OnSelfTestRead(selfTest));
            return selfTest;
        }

        /// <summary>
        /// Shorthand for the transporter's variable read that keeps the initializer lines short.
        /// </summary>
        private Task<string> ReadAsync(SALTVariableType variableType) => Transporter.ReadVariableAsync(variableType);
    }
}
