/*
 * Nameplate validator for MSR fans that relies entirely on the NameplateValidatorBase rules. Its
 * constructor only forwards localization and measurement-unit helpers.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{


    public class NameplateValidatorMsrFan : NameplateValidatorBase
    {
        public NameplateValidatorMsrFan(ILocalization localization, MeasurementUnitUtils measurementUnitUtils) 
            : base(localization, measurementUnitUtils)
        {
        }
    }
}
