/*
 * Gearing counterpart of the bearing nameplate builder, bound to the Gearing sensor type. It caps
 * the gearing nominal speed at five characters and the part number at thirty-two. Properties of
 * the GearingOilChangeDetails group are treated as regreasing properties and kept out of the
 * additional ones.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class NameplateModelBuilderGearing : NameplateModelBuilderBase
    {
        public NameplateModelBuilderGearing(ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) :
             base(SensorTypeKey.Gearing, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        public override async Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            var mandatoryParameters = await base.BuildSensorNameplateParametersAsync(nameplate, firmwareVersion);

            // The caps are applied to the list the base returns, after it is built.
            SetMaxInputLength(mandatoryParameters, "Gearing_NominalSpeed", 5);
            SetMaxInputLength(mandatoryParameters, "Gearing_PartNumber", 32);

            return mandatoryParameters;
        }

        protected override bool IsAdditionalProperty(PackageDropAssetProperty p)
        {
            return base.IsAdditionalProperty(p) && !ContainsAnyGroups(p, "GearingOilChangeDetails");
        }

        protected override bool IsRegreasingProperty(PackageDropAssetProperty p)
        {
            // Only properties that pass the base check and sit in GearingOilChangeDetails count
            // here. The additional-property check excludes exactly this group.
            return base.IsRegreasingProperty(p) && ContainsAnyGroups(p, "GearingOilChangeDetails");
        }
    }
}
