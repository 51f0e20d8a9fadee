/*
 * Builds the nameplate parameter models for bearing assets on top of the shared builder. It caps
 * the input length for the bearing nominal speed and part number. It also sorts package-drop
 * properties so that those in the BearingGreasingDetails group count as regreasing properties
 * rather than additional ones.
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
    public class NameplateModelBuilderBearing : NameplateModelBuilderBase
    {
        /// <summary>
        /// This constructor binds the builder to the Edwin sensor type; the second overload lets
        /// another sensor type reuse the bearing rules.
        /// </summary>
        public NameplateModelBuilderBearing(ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) :
             base(SensorTypeKey.Edwin, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        public NameplateModelBuilderBearing(SensorTypeKey sensorType, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) :
             base(sensorType, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        public override async Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            var mandatoryParameters = await base.BuildSensorNameplateParametersAsync(nameplate, firmwareVersion);

            // The limits apply after the base builds the list: five characters for nominal speed
            // and thirty-two for part number.
            SetMaxInputLength(mandatoryParameters, "Bearing_NominalSpeed", 5);
            SetMaxInputLength(mandatoryParameters, "Bearing_PartNumber", 32);

            return mandatoryParameters;
        }

        protected override bool IsAdditionalProperty(PackageDropAssetProperty p)
        {
            // A property the base accepts is still excluded here when it belongs to
            // BearingGreasingDetails, so it cannot land in both the additional and the regreasing
            // lists.
            return base.IsAdditionalProperty(p) && !ContainsAnyGroups(p, "BearingGreasingDetails");
        }

        protected override bool IsRegreasingProperty(PackageDropAssetProperty p)
        {
            return base.IsRegreasingProperty(p) && ContainsAnyGroups(p, "BearingGreasingDetails");
        }
    }
}
