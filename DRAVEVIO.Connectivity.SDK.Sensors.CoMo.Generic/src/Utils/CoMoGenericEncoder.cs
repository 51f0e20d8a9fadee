/*
 * Serialises a nameplate as a 16-length asset type followed by a checksum of those bytes,
 * mirroring the decoder's read order.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Utils
{
    internal static class CoMoGenericEncoder
    {
        internal static byte[] EncodeNameplate(CoMoGenericNameplate nameplate)
        {
            using (var writer = new BinaryWriterExt())
            {
                writer.Write(nameplate.AssetType, 16);
                // The checksum is computed over the bytes written so far, which are only the asset
                // type. It must be written after that field and before the final ToArray.
                writer.Write(CoMoSensorUtils.ComputeChecksum(writer.ToArray()));
                return writer.ToArray();
            }
        }
    }
}
