/*
 * Lists which data an Edwin firmware update should clear: Time always, plus flash data when the
 * firmware details carry the ClearFlashData property.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class FirmwareUtilsEdwin : ISensorFirmwareUtils
    {
        public IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails)
        {
            var flags = new List<FirmwareUpdateClearFlag> { FirmwareUpdateClearFlag.Time };
                        
            if (firmwareDetails.HasFirmwareUpdateClearFlag(FirmwarePropertyType.ClearFlashData))
                flags.Add(FirmwareUpdateClearFlag.FlashData);

            // Returned as an array, for example [Time, FlashData] when the flag is present and
            // [Time] otherwise.
            return flags.ToArray();
        }
    }
}
