using DRAVEVIO.DataTransferObjects.SensorType;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    /// <summary>
    /// Adds no members; the package drop lists its profiles under their own type.
    /// </summary>
    public class PackageDropConfigurationProfileDTO : ConfigurationProfileDTO
    {
    }
}
