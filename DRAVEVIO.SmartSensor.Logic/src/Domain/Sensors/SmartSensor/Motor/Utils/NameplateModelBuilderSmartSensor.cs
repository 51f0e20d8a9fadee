/*
 * Builds nameplate models for the motor smart sensor exactly as the base builder does, then passes
 * the two bearing items to UpdateBearingNameplateModel with their paired manufacturer property;
 * every other item comes back as the base built it.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils
{
    /// <summary>
    /// Adds no state; every constructor argument goes straight to the base builder.
    /// </summary>
    public class NameplateModelBuilderSmartSensor : NameplateModelBuilderBase
    {
        public NameplateModelBuilderSmartSensor(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        /// <summary>
        /// A bearing number item carries its bearing's manufacturer as its second value, as the bearing
        /// designation page sets it and the motor nameplate of the unit is written back from it.
        /// </summary>
        protected override NameplateModel BuildNameplateModel(PackageDropAssetProperty templateProp, NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels = null)
        {
            // The base builds the item first, so the bearing update works on a complete model.
            var nameplateModel = base.BuildNameplateModel(templateProp, nameplate, nameplateModels);
            // Pairs NameplateDsBearing with NameplateDsManufacturer and NameplateNdsBearing with
            // NameplateNdsManufacturer; swapping them would put the other bearing's manufacturer
            // on the item.
            if (templateProp.AssetPropertyType == AssetPropertyConstants.NameplateDsBearing)
                UpdateBearingNameplateModel(nameplateModel, nameplate, AssetPropertyConstants.NameplateDsManufacturer);
            else if (templateProp.AssetPropertyType == AssetPropertyConstants.NameplateNdsBearing)
                UpdateBearingNameplateModel(nameplateModel, nameplate, AssetPropertyConstants.NameplateNdsManufacturer);
            return nameplateModel;
        }
    }
}
