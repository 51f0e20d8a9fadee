using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;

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
    
        /// <summary>
        /// The installation id of an asset managed by the service platform; null when it has none.
        /// </summary>
        public static string GetServisInstallationId(AssetExtendedResponse asset) =>
            asset?.AssetProperties?.FirstOrDefault(p => p.AssetPropertyType == AssetPropertyConstants.ServisInstallationId)?.AssetPropertyValue;

        /// <summary>
        /// The asset to commission from what the commissioning pages gathered; an unmonitored asset
        /// keeps its ids.
        /// </summary>
        public static AssetExtendedResponse BuildNewAsset(CommissioningParameters parameters, ISessionStore sessionStore, string assetTypeName,
            IEnumerable<AssetPropertyResponse> assetProperties, AssetExtendedResponse unmonitoredAsset)
        {
            return new AssetExtendedResponse
            {
                AssetID = unmonitoredAsset?.AssetID ?? 0,
                UniqueID = unmonitoredAsset?.UniqueID ?? Guid.NewGuid().ToString(),
                SensorTypeKey = parameters.SensorTypeKey,
                AssetTypeName = assetTypeName,
                AssetName = parameters.AssetName,
                SerialNumber = parameters.SerialNumber,
                ExternalReference = parameters.ExternalReference,
                Description = parameters.Description,
                AssetGroupID = parameters.AssetGroupID,
                PlantID = parameters.Plant?.PlantID ?? 0,
                PlantUniqueID = parameters.Plant?.UniqueID,
                PlantName = parameters.Plant?.PlantName,
                OrganizationID = sessionStore?.AuthSession?.OrganizationID ?? 0,
                DeviceID = parameters.SensorIdentifier,
                AuthenticationID = parameters.AuthenticationID,
                FirmwareVersion = parameters.FirmwareVersion,
                ConfigurationProfiles = parameters.ConfigurationProfiles,
                AssetProperties = assetProperties?.ToList() ?? new List<AssetPropertyResponse>(),
                Sensor = new SensorDetailsResponse { SensorIdentifier = parameters.SensorIdentifier, FirmwareVersion = parameters.FirmwareVersion },
                IsMonitored = true,
                CreatedOn = DateTime.UtcNow
            };
        }
    }
}
