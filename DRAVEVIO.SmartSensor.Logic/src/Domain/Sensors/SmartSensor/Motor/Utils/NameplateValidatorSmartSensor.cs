/*
 * Gives SmartSensor motors a nameplate validator that adds nothing to NameplateValidatorBase: the
 * constructor passes localization, unit helpers and sensor type straight to the base, so every
 * check comes from there.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils
{
    public class NameplateValidatorSmartSensor : NameplateValidatorBase
    {
        public NameplateValidatorSmartSensor(ILocalization localization, MeasurementUnitUtils measurementUnitUtils, SensorType sensorType)
            : base(localization, measurementUnitUtils, sensorType)
        {
        }
    }
}
