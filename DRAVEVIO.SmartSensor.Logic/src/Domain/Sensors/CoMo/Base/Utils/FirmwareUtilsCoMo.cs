/*
 * Turns the firmware details of a CoMo update into the kinds of data the update will clear,
 * checking two firmware properties in turn and adding one flag for each that is set.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    public class FirmwareUtilsCoMo : ISensorFirmwareUtils
    {
        /// <summary>
        /// Collects the data the firmware update will clear, so the user can be warned first.
        /// </summary>
        public IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails)
        {
            var clearFlags = new List<FirmwareUpdateClearFlag>();

            // Flags are added in a fixed order, so a result holding both always lists trend data
            // before passkey recovery.
            if (DRAVEVIO.SmartSensor.Common.Utils.Data.FirmwareDetailsExtensions.HasFirmwareUpdateClearFlag(firmwareDetails, FirmwarePropertyType.ClearTrendData))
            {
                clearFlags.Add(FirmwareUpdateClearFlag.TrendData);
            }

            // This check does not depend on the first one, so both flags can be returned together.
            if (DRAVEVIO.SmartSensor.Common.Utils.Data.FirmwareDetailsExtensions.HasFirmwareUpdateClearFlag(firmwareDetails, FirmwarePropertyType.EnablePasskeyRecovery))
            {
                clearFlags.Add(FirmwareUpdateClearFlag.PasskeyRecovery);
            }

            // Empty when the firmware details set neither flag.
            return clearFlags.ToArray();
        }
    }
}
