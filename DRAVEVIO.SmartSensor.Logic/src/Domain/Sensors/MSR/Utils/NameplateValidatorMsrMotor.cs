/*
 * Reuses the smart-sensor nameplate validation unchanged, giving its base the MachSenseR sensor
 * type together with the localization and measurement-unit helpers.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    /// <summary>
    /// Smart-sensor motor validation, bound to the MachSenseR sensor type.
    /// </summary>
    public class NameplateValidatorMsrMotor : NameplateValidatorSmartSensor
    {
        public NameplateValidatorMsrMotor(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils, SensorType.MachSenseR)
        {

        }
    }
}
