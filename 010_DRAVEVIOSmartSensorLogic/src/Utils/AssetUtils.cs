using System;
using System.Web;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;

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

        /// <summary>
        /// The measurement status shown for an asset: when it last measured, or that it has no measurement yet.
        /// </summary>
        public static string BuildAssetStatus(AssetExtendedResponse asset)
        {
            var localization = DependencyManager.Resolve<ILocalization>();
            if (asset.LastMeasurementTimeStamp == default)
                return localization.GetString("AssetStatus_NoMeasurement");
            return string.Format(localization.GetString("AssetStatus_LastMeasurement"), asset.LastMeasurementTimeStamp.ToLocalTime());
        }
    }
}
