/*
 * Extends the device response with the ID of an associated asset.
 */
namespace DRAVEVIO.DataTransferObjects.Device
{
    public class AssetDeviceResponseDTO : DeviceResponseDTO
    {
        public int assetID { get; set; }
    }

}
