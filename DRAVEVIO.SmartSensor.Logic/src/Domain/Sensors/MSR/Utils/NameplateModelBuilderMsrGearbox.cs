/*
 * Builds the gearbox nameplate parameter list from whatever the base builder produces for the
 * nameplate and firmware version, then drops three gearbox entries by their property type. All
 * other entries pass through unchanged and in their original order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateModelBuilderMsrGearbox : NameplateModelBuilderBase
    {
        public NameplateModelBuilderMsrGearbox(SensorTypeKey sensorTypeKey, ILocalization localization,
            PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) : base(
            sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }

        public override async Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(
            NameplateData nameplate, string firmwareVersion)
        {
            var mandatoryParameters =
                await base.BuildSensorNameplateParametersAsync(nameplate, firmwareVersion);
            // The filter is lazy and runs when the caller enumerates. A parameter whose
            // PropertyType is Gearbox_Interval is dropped; any other value, null included, is
            // kept, because List.Contains compares strings exactly and case-sensitively.
            mandatoryParameters = mandatoryParameters.Where(p => !GearboxDataToBeRemoved.Contains(p.PropertyType));

            return mandatoryParameters;
        }

        /// <summary>
        /// Each read builds a new list, so the filter above allocates one list for every parameter
        /// it tests.
        /// </summary>
        private IEnumerable<string> GearboxDataToBeRemoved => new List<string>
            {"Gearbox_Transport", "Gearbox_RD_Cycle", "Gearbox_Interval"};
    }
}
