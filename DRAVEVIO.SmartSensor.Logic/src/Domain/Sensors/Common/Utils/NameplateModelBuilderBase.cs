/*
 * Turns the asset type's enabled property templates, fetched from PackageDropRepository, into
 * NameplateModel entries for each editing page; each page applies its own filter. It also turns
 * edited models back into NameplateData, either for the sensor or for the server. Every build
 * refetches the templates into AssetTypeProperties, which HasOptionalFields reads, so that check
 * reflects the last build. Initial values come first from an earlier model list, then from the
 * nameplate read from the sensor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils
{
    public class NameplateModelBuilderBase : INameplateModelBuilder
    {
        /// <summary>
        /// A property belongs to the regreasing page when any of its groups appears in this list.
        /// </summary>
        private static readonly string[] RegreasingGroups = { "BearingGreasingDetails", "GearingOilChangeDetails" };
        private static readonly string[] CartridgeGroups = { "SALTCartridgeInformation" };

        public NameplateModelBuilderBase(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
        {
            SensorTypeKey = sensorTypeKey;
            Localization = localization;
            PackageDropRepository = packageDropRepository;
            MeasurementUnitUtils = measurementUnitUtils;
        }

        protected SensorTypeKey SensorTypeKey { get; }
        protected ILocalization Localization { get; }
        protected PackageDropRepository PackageDropRepository { get; }
        protected MeasurementUnitUtils MeasurementUnitUtils { get; }
        public List<PackageDropAssetProperty> AssetTypeProperties { get; private set; }

        public virtual Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion) =>
            BuildParametersAsync(nameplate, IsSensorNameplateProperty);

        /// <summary>
        /// Passing the models from an earlier page keeps the values the user already entered.
        /// </summary>
        public virtual Task<IEnumerable<NameplateModel>> BuildAdditionalParametersAsync(NameplateData nameplate, string firmwareVersion, IEnumerable<NameplateModel> nameplateModels = null) =>
            BuildParametersAsync(nameplate, IsAdditionalProperty, nameplateModels);

        public virtual Task<IEnumerable<NameplateModel>> BuildRegreasingParametersAsync(NameplateData nameplate, string firmwareVersion) =>
            BuildParametersAsync(nameplate, IsRegreasingProperty);

        /// <summary>
        /// Cartridge properties only need to be enabled and in the cartridge group, whether
        /// mandatory or not.
        /// </summary>
        public virtual Task<IEnumerable<NameplateModel>> BuildCartridgeParametersAsync(NameplateData nameplate, string firmwareVersion) =>
            BuildParametersAsync(nameplate, p => p.IsEnabled && ContainsAnyGroups(p, CartridgeGroups));

        /// <summary>
        /// False until a build has loaded the templates. After that, it is true when any enabled
        /// non-mandatory property exists.
        /// </summary>
        public virtual bool HasOptionalFields() => AssetTypeProperties?.Any(IsAdditionalProperty) == true;

        public virtual NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels, bool updateExtras)
        {
            // Starts from the given nameplate's properties plus its SensorData and OwnerSensorId.
            // A null nameplate starts from an empty one.
            var nameplateData = new NameplateData(nameplate ?? new NameplateData()) { SensorData = nameplate?.SensorData, OwnerSensorId = nameplate?.OwnerSensorId };
            foreach (var model in nameplateModels)
            {
                // Properties are matched by type. The first match takes the edited value, even a
                // null one.
                var prop = nameplateData.FirstOrDefault(p => p.AssetPropertyType == model.PropertyType);
                if (prop != null)
                {
                    prop.AssetPropertyValue = model.PrimaryValue;
                }
                // A property the sensor did not hold yet (a new unit's empty nameplate) is added.
                else if (updateExtras)
                {
                    nameplateData.Add(NameplateMapperHelpers.CreateProperty(model.PropertyType, model.PrimaryValue));
                }
            }
            return nameplateData;
        }

        public virtual NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras)
        {
            // The server copy starts from the models alone, in model order, so only the page's
            // fields are sent unless extras are included.
            var nameplateData = new NameplateData(nameplateModels.Select(m => NameplateMapperHelpers.CreateProperty(m.PropertyType, m.PrimaryValue)));
            if (includeExtras && nameplate != null)
            {
                // Adds the nameplate's properties whose type no model covers. Example: models A
                // and B with nameplate B and C give A, B with the edited value, and C.
                nameplateData.AddRange(nameplate.Where(p => nameplateData.All(n => n.AssetPropertyType != p.AssetPropertyType)));
            }
            return nameplateData;
        }

        public virtual void ResetNameplateItemValue(NameplateModel nameplateModel, AssetPropertyResponse assetProperty)
        {
            // A null asset property clears the primary value; the secondary value is always
            // cleared.
            nameplateModel.PrimaryValue = assetProperty?.AssetPropertyValue;
            nameplateModel.SecondaryValue = null;
        }

        public virtual (bool isValueSet, string errorMessage) SetNameplateQRValue(NameplateModel targetNameplateItem, string qrCodeValue, IEnumerable<NameplateModel> nameplateModels)
        {
            // The base accepts any QR text after trimming and never reports an error. A null QR
            // value sets a null value.
            targetNameplateItem.PrimaryValue = qrCodeValue?.Trim();
            return (true, null);
        }

        protected virtual NameplateModel BuildNameplateModel(PackageDropAssetProperty templateProp, NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels = null)
        {
            // A model of the same type from an earlier list supplies the value first. Otherwise
            // the nameplate's value is used, and otherwise null.
            var previous = nameplateModels?.FirstOrDefault(m => m.PropertyType == templateProp.AssetPropertyType);
            return new NameplateModel
            {
                PropertyType = templateProp.AssetPropertyType,
                PropertyName = templateProp.AssetPropertyName,
                Description = templateProp.AssetPropertyDescription,
                DataType = templateProp.AssetPropertyDataType,
                IsMandatory = templateProp.IsMandatory,
                ValidationExpression = templateProp.ValidationExpression,
                ValidationDescription = templateProp.ValidationDescription,
                UnitGroup = templateProp.MeasurementUnitGroup,
                AvailablePrimaryValues = templateProp.AvailableValues?.Select(v => new MenuItemModel(v.Value)).Cast<IMenuItemModel>().ToList(),
                SuggestedPrimaryValues = templateProp.SuggestedValues?.Select(v => v.Value?.ToString()).ToList(),
                PrimaryValue = previous?.PrimaryValue ?? GetValueOrDefault(templateProp.AssetPropertyType, nameplate, null),
                CanGoNext = true
            };
        }

        /// <summary>
        /// The sensor page takes enabled mandatory properties and the additional page takes enabled
        /// optional ones, so the two pages never share a field.
        /// </summary>
        protected virtual bool IsSensorNameplateProperty(PackageDropAssetProperty p) => p.IsEnabled && p.IsMandatory;

        protected virtual bool IsAdditionalProperty(PackageDropAssetProperty p) => p.IsEnabled && !p.IsMandatory;

        protected virtual bool IsRegreasingProperty(PackageDropAssetProperty p) => p.IsEnabled && ContainsAnyGroups(p, RegreasingGroups);

        /// <summary>
        /// A property with null groups counts as no match.
        /// </summary>
        protected static bool ContainsAnyGroups(PackageDropAssetProperty p, params string[] groups) =>
            p.AssetPropertyGroups?.Any(groups.Contains) == true;

        /// <summary>
        /// A null nameplate, a missing type or a null value all give the default.
        /// </summary>
        protected static string GetValueOrDefault(string propertyType, NameplateData nameplate, string defaultValue) =>
            nameplate?.FirstOrDefault(p => p.AssetPropertyType == propertyType)?.AssetPropertyValue ?? defaultValue;

        protected static void SetMaxInputLength(IEnumerable<NameplateModel> nameplateModels, string propertyType, int maxLength)
        {
            // Does nothing when no model has that type.
            var model = nameplateModels.FirstOrDefault(m => m.PropertyType == propertyType);
            if (model != null)
            {
                model.MaxInputLength = maxLength;
            }
        }

        protected static void AddSecondaryValueAsProperty(NameplateData nameplateData, string sourceType, string targetType, IEnumerable<NameplateModel> nameplateModels)
        {
            var model = nameplateModels.FirstOrDefault(m => m.PropertyType == sourceType);
            // Adds the secondary value only when no property of the target type exists yet, so an
            // existing one is never overwritten.
            if (model != null && nameplateData.All(p => p.AssetPropertyType != targetType))
            {
                nameplateData.Add(NameplateMapperHelpers.CreateProperty(targetType, model.SecondaryValue));
            }
        }

        protected static void UpdateBearingNameplateModel(NameplateModel nameplateModel, NameplateData nameplate, string manufacturerType)
        {
            // Filled from the nameplate's manufacturer property, or null when it is absent.
            nameplateModel.SecondaryValue = GetValueOrDefault(manufacturerType, nameplate, null);
        }

        private async Task<IEnumerable<NameplateModel>> BuildParametersAsync(NameplateData nameplate, System.Func<PackageDropAssetProperty, bool> filter, IEnumerable<NameplateModel> nameplateModels = null)
        {
            // A null result becomes an empty list, so filtering yields no models instead of
            // failing.
            AssetTypeProperties = await PackageDropRepository.GetEnabledAssetPropertiesAsync(SensorTypeKey.AssetType) ?? new List<PackageDropAssetProperty>();
            // Sorted by sequence number so fields appear in template order. ToList builds the
            // models once, so later edits stay on the same instances.
            return AssetTypeProperties.Where(filter).OrderBy(p => p.AssetPropertySequenceNr)
                .Select(p => BuildNameplateModel(p, nameplate, nameplateModels)).ToList();
        }
    }
}
