/*
 * Adds a pump-specific warning on top of the base nameplate validation. When the base validation
 * passes but rotation speed times number of blades exceeds 6000, the method still reports success
 * but returns a warning message in place of the base message.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils
{
    public class NameplateValidatorPumpSensor : NameplateValidatorBase
    {
        /// <summary>
        /// Upper limit for the product of rotation speed and blade count, with equality allowed.
        /// For example, 1200 × 5 = 6000 passes, while 1500 × 5 = 7500 triggers the warning.
        /// </summary>
        private const double MaxBladePassFrequency = 6000;

        public NameplateValidatorPumpSensor(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
            : base(localization, measurementUnitUtils)
        {
        }

        public override async Task<(bool, string)> ValidateAllAsync(IEnumerable<NameplateModel> nameplates, string fwVersion)
        {
            var validation = await base.ValidateAllAsync(nameplates, fwVersion);

            // The pump check runs only when the base validation succeeded, so base failures come
            // back unchanged. The flag stays true, so the warning does not block saving.
            if (validation.Item1 && !IsBladePassFrequencyValid(nameplates))
            {
                return (true, Localization.GetString("NameplateWarning_BladePassFrequency"));
            }

            return validation;
        }

        private bool IsBladePassFrequencyValid(IEnumerable<NameplateModel> nameplates)
        {
            var rpm = GetAssetPropertyValue(nameplates, AssetPropertyTypes.Pump_RotationSpeed);
            // Despite its name, this variable holds the number of blades, not a frequency.
            var bladePassFrequency = GetAssetPropertyValue(nameplates, AssetPropertyTypes.Pump_NoOfBlades);

            return rpm * bladePassFrequency <= MaxBladePassFrequency;
        }

        private double GetAssetPropertyValue(IEnumerable<NameplateModel> nameplates, string propertyType)
        {
            // When several models share a property type, the first one wins. A missing property
            // passes null on to ParseUtils.ParseDouble.
            var value = nameplates.FirstOrDefault(p => p.PropertyType == propertyType)?.PrimaryValue;
            return ParseUtils.ParseDouble(value);
        }
    }
}
