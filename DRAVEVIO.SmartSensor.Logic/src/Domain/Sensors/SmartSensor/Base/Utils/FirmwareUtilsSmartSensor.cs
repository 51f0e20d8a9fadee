/*
 * Works out which data a firmware update will clear on a sensor. It reads the erase options byte
 * from the header of the firmware image and of the flashloader image, ORs the two, and keeps each
 * of four known clear flags whose bit is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Utils
{
    public class FirmwareUtilsSmartSensor: ISensorFirmwareUtils
    {
        public IEnumerable<Model.FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(
            DRAVEVIO.SmartSensor.Common.DataModels.Responses.FirmwareFileResponse firmwareFile,
            DRAVEVIO.SmartSensor.Common.DataModels.Responses.FirmwareDetailsResponse firmwareDetails)
        {
            byte ereaseOptions = 0;
            ereaseOptions |= GetEreaseOptions(firmwareFile?.FirmwareContent);
            ereaseOptions |= GetEreaseOptions(firmwareFile?.FlashloaderContent);

            return DecodeClearFlags(ereaseOptions);
        }

        private byte GetEreaseOptions(string fileContentBase64)
        {
            // Missing or empty content adds no erase bits; non-empty content must be valid Base64,
            // as Convert.FromBase64String throws FormatException otherwise.
            if (!string.IsNullOrEmpty(fileContentBase64))
            {
                var fheader = OtauUtils.DecodeFileHeader(Convert.FromBase64String(fileContentBase64));
                return fheader?.EraseOptions ?? 0;
            }

            return 0;
        }

        private IEnumerable<Model.FirmwareUpdateClearFlag> DecodeClearFlags(byte ereaseOptions)
        {
            var allowedClearFlags = new []
            {
                FirmwareUpdateClearFlag.TrendData,
                FirmwareUpdateClearFlag.CumulativeData,
                FirmwareUpdateClearFlag.TagConfig,
                FirmwareUpdateClearFlag.NameplateData
            };

            // Flag value n maps to bit index n − 1, so a flag with value 3 tests index 2; bits
            // outside these four flags are ignored.
            return allowedClearFlags.Where(p => ByteUtils.GetBit(ereaseOptions, (int)p - 1));
        }
    }
}
