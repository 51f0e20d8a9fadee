/*
 * Builds nameplate models for generic CoMo sensors by passing the sensor type key, localization,
 * package-drop repository and measurement unit helper straight to NameplateModelBuilderBase, which
 * does all the work; nothing is added here.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Utils
{
    public class NameplateModelBuilderCoMoGeneric : NameplateModelBuilderBase
    {
        public NameplateModelBuilderCoMoGeneric(SensorTypeKey sensorTypeKey, ILocalization localization,
            PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }
}
