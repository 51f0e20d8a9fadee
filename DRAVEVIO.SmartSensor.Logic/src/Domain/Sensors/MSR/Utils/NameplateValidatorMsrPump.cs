/*
 * Nameplate validator for MSR pumps that adds nothing to NameplateValidatorPumpSensor. It only
 * passes localization and measurement-unit helpers to the base.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateValidatorMsrPump : NameplateValidatorPumpSensor
    {
        public NameplateValidatorMsrPump(ILocalization localization, MeasurementUnitUtils measurementUnitUtils) : base(localization, measurementUnitUtils)
        {
        }
    }
}
