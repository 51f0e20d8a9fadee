using System;
using System.Web;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class AssetUtils
    {
        private const string SerialNumberKey = "SN";

        /// <summary>
        /// The serial number of an asset QR code: the "SN" query value of a link, or the text itself.
        /// </summary>
        public static string GetAssetSerialNoFromQr(string qrCode)
        {
            if (string.IsNullOrWhiteSpace(qrCode))
                return null;
            if (Uri.TryCreate(qrCode.Trim(), UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Query))
                return HttpUtility.ParseQueryString(uri.Query).Get(SerialNumberKey);
            return qrCode.Trim();
        }
    }
}
