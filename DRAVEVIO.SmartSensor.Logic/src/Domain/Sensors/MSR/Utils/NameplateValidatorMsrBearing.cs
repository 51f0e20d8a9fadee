/*
 * Nameplate validator for MSR bearings. It adds no rules of its own, inherits all checks from
 * NameplateValidatorEdwin, and only forwards its dependencies.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateValidatorMsrBearing : NameplateValidatorEdwin
    {
        public NameplateValidatorMsrBearing(ILocalization localization, MeasurementUnitUtils measurementUnitUtils) 
            : base(localization, measurementUnitUtils)
        {
        }
    }
}
