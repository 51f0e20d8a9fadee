/*
 * Gives the bearing nameplate builder a type of its own with no new behaviour: the constructor
 * hands the sensor type key, localization, package drop repository and unit helper unchanged to
 * NameplateModelBuilderBearing, so every nameplate result comes from that base.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateModelBuilderMsrBearing : NameplateModelBuilderBearing
    {
        public NameplateModelBuilderMsrBearing(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }
}
