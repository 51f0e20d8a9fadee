using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils
{
    public class NameplateModelBuilderSmartSensor : NameplateModelBuilderBase
    {
        public NameplateModelBuilderSmartSensor(SensorTypeKey sensorTypeKey, ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils)
            : base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils)
        {
        }
    }
}
