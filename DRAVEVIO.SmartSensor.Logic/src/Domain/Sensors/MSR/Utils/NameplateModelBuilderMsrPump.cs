/*
 * Nameplate builder for MSR pump sensors that reuses the pump sensor builder unchanged. Unlike the
 * motor builder, it takes the sensor type key from the caller.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateModelBuilderMsrPump : NameplateModelBuilderPumpSensor
    {
        public NameplateModelBuilderMsrPump(SensorTypeKey sensorType, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : base(sensorType, localization, packageDropRepository, measurementUnitUtils)
        {

        }
    }
}
