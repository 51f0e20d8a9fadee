using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using Newtonsoft.Json.Linq;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    internal static partial class CoMoDecoder
    {
        /// <summary>
        /// The version from a JSON firmware description such as {"FirmwareVersion":"5.6.6"}.
        /// </summary>
        internal static string GetFirmwareVersionFromJSON(byte[] data)
        {
            var json = JObject.Parse(Encoding.UTF8.GetString(data).TrimEnd('\0'));
            return (string)json[SensorParameters.FirmwareJsonVersionKey];
        }
    }
}
