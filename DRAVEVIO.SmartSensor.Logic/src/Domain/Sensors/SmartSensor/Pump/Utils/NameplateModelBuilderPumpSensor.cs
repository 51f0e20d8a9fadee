/*
 * Adapts the base nameplate builder to pump sensors. Template properties count as sensor nameplate
 * data or additional information according to the pump group names. Bearing manufacturer
 * properties are kept out of the sensor nameplate set; instead, each bearing number model is
 * updated with its matching manufacturer type. The builder also caps the pump model input at 20
 * characters. It adds a variable-group speed-control property whenever sensor or server nameplate
 * data lacks one; for server data this happens only when extras are included. When building server
 * data with extras, each bearing number is paired with its manufacturer type through
 * AddSecondaryValueAsProperty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils
{
    public class NameplateModelBuilderPumpSensor : NameplateModelBuilderBase
    {
        /// <summary>
        /// Fixes the sensor type to Pump. The second constructor accepts another type while keeping
        /// these pump rules.
        /// </summary>
        public NameplateModelBuilderPumpSensor(ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : this(SensorTypeKey.Pump, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        public NameplateModelBuilderPumpSensor(SensorTypeKey sensorType, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : base(sensorType, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        public override async Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            var sensorNameplateParameters = await base.BuildSensorNameplateParametersAsync(nameplate, firmwareVersion);
            // Limits the model whose property name equals nameof(PumpSensor.PumpModel) to 20
            // characters of input.
            SetMaxInputLength(sensorNameplateParameters, nameof(PumpSensor.PumpModel), 20);

            return sensorNameplateParameters;
        }

        public override NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels, bool updateExtras)
        {
            // The base is always called with updateExtras set to true, whatever value the caller
            // passed.
            var nameplateData = base.BuildUpdatedNameplateDataForSensor(nameplate, nameplateModels, true);

            // The speed-control property is added only when it is absent, so repeated calls never
            // add a second one.
            if (!nameplateData.Any(p => p.AssetPropertyType == AssetPropertyTypes.Pump_SpeedControl))
            {
                nameplateData.Add(NameplateMapperHelpers.CreateProperty(AssetPropertyTypes.Pump_SpeedControl, AssetPropertyGroups.Variable));
            }

            return nameplateData;
        }

        public override NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras)
        {
            var nameplateData = base.BuildUpdatedNameplateDataForServer(nameplateModels, nameplate, includeExtras);

            // Speed control and the bearing pairs are handled only when extras are requested.
            // Without extras, the base result is returned unchanged.
            if (includeExtras)
            {
                if (!nameplateData.Any(p => p.AssetPropertyType == AssetPropertyTypes.Pump_SpeedControl))
                {
                    nameplateData.Add(NameplateMapperHelpers.CreateProperty(AssetPropertyTypes.Pump_SpeedControl, AssetPropertyGroups.Variable));
                }

                // Pairs each bearing position's number type with its manufacturer type: DE, NDE
                // and middle.
                AddSecondaryValueAsProperty(nameplateData, AssetPropertyTypes.DEBearingNumber, AssetPropertyTypes.DEBearingManufacturer, nameplateModels);
                AddSecondaryValueAsProperty(nameplateData, AssetPropertyTypes.NDEBearingNumber, AssetPropertyTypes.NDEBearingManufacturer, nameplateModels);
                AddSecondaryValueAsProperty(nameplateData, AssetPropertyTypes.MiddleBearing, AssetPropertyTypes.MiddleBearingManufacturer, nameplateModels);
            }

            return nameplateData;
        }

        protected override NameplateModel BuildNameplateModel(PackageDropAssetProperty templateProp, NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels = null)
        {
            var nameplateModel = base.BuildNameplateModel(templateProp, nameplate);

            // Only the three bearing number types get extra handling. Every other property is
            // returned as the base built it.
            switch (templateProp.AssetPropertyType)
            {
                case AssetPropertyTypes.NDEBearingNumber:
                    UpdateBearingNameplateModel(nameplateModel, nameplate, AssetPropertyTypes.NDEBearingManufacturer);
                    break;

                case AssetPropertyTypes.DEBearingNumber:
                    UpdateBearingNameplateModel(nameplateModel, nameplate, AssetPropertyTypes.DEBearingManufacturer);
                    break;

                case AssetPropertyTypes.MiddleBearing:
                    UpdateBearingNameplateModel(nameplateModel, nameplate, AssetPropertyTypes.MiddleBearingManufacturer);
                    break;
            }

            return nameplateModel;
        }

        protected override bool IsSensorNameplateProperty(PackageDropAssetProperty p)
        {
            // A property qualifies when it is enabled, belongs to a pump nameplate group and is
            // not one of the three bearing manufacturer types.
            return p.IsEnabled && ContainsAnyGroups(p, AssetPropertyGroupNames.PumpNameplateData) && !IsMandatoryException(p);
        }

        protected override bool IsAdditionalProperty(PackageDropAssetProperty p)
        {
            // Unlike the nameplate check, this one does not exclude bearing manufacturers.
            return p.IsEnabled && ContainsAnyGroups(p, AssetPropertyGroupNames.PumpAdditionalInformation);
        }

        /// <summary>
        /// True for the DE, NDE and middle bearing manufacturer types, which are handled through
        /// their bearing number models instead.
        /// </summary>
        private bool IsMandatoryException(PackageDropAssetProperty property)
        {
            return property.AssetPropertyType.Equals(AssetPropertyTypes.DEBearingManufacturer) ||
                   property.AssetPropertyType.Equals(AssetPropertyTypes.NDEBearingManufacturer) ||
                   property.AssetPropertyType.Equals(AssetPropertyTypes.MiddleBearingManufacturer);
        }
    }
}
