/*
 * Adds no members of its own: the constructor passes the sensor type key, localization, package
 * drop repository and unit helper straight to NameplateModelBuilderBase, so the fan builder
 * behaves exactly as that base class does.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateModelBuilderMsrFan : NameplateModelBuilderBase
    {
        public NameplateModelBuilderMsrFan(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }
}
