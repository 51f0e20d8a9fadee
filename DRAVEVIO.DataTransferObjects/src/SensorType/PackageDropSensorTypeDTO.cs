/*
 * Extends a sensor type with its type properties, each carrying a value and a visibility flag, and
 * with its configuration profiles.
 */
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class PackageDropSensorTypeDTO : SensorTypeDTO
    {
        public IList<SensorPropertyValueResponseDTO> typeProperties { get; set; }
        public IList<PackageDropConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
