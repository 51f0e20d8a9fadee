/*
 * Provides the nameplate model builder for CoMo motor sensors by reusing the smart-sensor builder
 * unchanged; the constructor only passes the sensor type key, localization, package drop
 * repository and unit utilities to the base.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils
{
    public class NameplateModelBuilderCoMoMotor : NameplateModelBuilderSmartSensor
    {
        public NameplateModelBuilderCoMoMotor(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }
}
