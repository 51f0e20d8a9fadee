/*
 * Gives CoMo pump sensors their own nameplate validator type; it adds no rules and passes
 * localization and unit utilities to NameplateValidatorBase.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    public class NameplateValidatorCoMoPump : NameplateValidatorBase
    {
        public NameplateValidatorCoMoPump(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils) { }
    }
}
