/*
 * Nameplate validator for MSR gearboxes with no rules of its own. Validation comes wholly from
 * NameplateValidatorBase, to which the constructor forwards its dependencies.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateValidatorMsrGearbox : NameplateValidatorBase
    {
        public NameplateValidatorMsrGearbox(ILocalization localization, MeasurementUnitUtils measurementUnitUtils) 
            : base(localization, measurementUnitUtils)
        {
        }
    }
}
