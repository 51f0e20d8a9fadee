/*
 * Declares how nameplate data becomes editable models and back again. Async builders produce the
 * model list for each group (sensor nameplate, additional, regreasing, cartridge) for a firmware
 * version, and two methods fold edited models into nameplate data, one for the sensor and one for
 * the server, each with a switch for extras. Other members reset one item, set one from a QR code
 * value and report whether optional fields exist.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface INameplateModelBuilder
    {
        List<PackageDropAssetProperty> AssetTypeProperties { get; }
        Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion);
        /// <summary>
        /// Also takes already built models, null by default.
        /// </summary>
        Task<IEnumerable<NameplateModel>> BuildAdditionalParametersAsync(NameplateData nameplate, string firmwareVersion, IEnumerable<NameplateModel> nameplateModels = null);
        Task<IEnumerable<NameplateModel>> BuildRegreasingParametersAsync(NameplateData nameplate, string firmwareVersion);
        Task<IEnumerable<NameplateModel>> BuildCartridgeParametersAsync(NameplateData nameplate, string firmwareVersion);
        NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels, bool updateExtras);
        NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras);
        bool HasOptionalFields();
        void ResetNameplateItemValue(NameplateModel nameplateModel, AssetPropertyResponse assetProperty);
        (bool isValueSet, string errorMessage) SetNameplateQRValue(NameplateModel targetNameplateItem, string qrCodeValue, IEnumerable<NameplateModel> nameplateModels);
    }
}
