using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils
{
    /// <summary>
    /// OTAU firmware files: "OTAU" (4 bytes), header version, erase options, firmware version
    /// (major, minor, patch), image size (uint32), then the image.
    /// </summary>
    public static class OtauUtils
    {
        private const string Magic = "OTAU";
        internal const int HeaderSize = 13;

        /// <summary>
        /// The file's header, or null when the data is no OTAU file.
        /// </summary>
        public static OtauFileHeader DecodeFileHeader(byte[] file)
        {
            if (file == null || file.Length < HeaderSize || Encoding.ASCII.GetString(file, 0, Magic.Length) != Magic)
                return null;

            var reader = new BinaryReaderExt(file.Skip(Magic.Length).ToArray());
            return new OtauFileHeader
            {
                HeaderVersion = reader.ReadByte(),
                EraseOptions = reader.ReadByte(),
                FirmwareVersion = string.Join(".", reader.ReadBytes(3)),
                ImageSize = reader.ReadUInt32()
            };
        }
    }
}
