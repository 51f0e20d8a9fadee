/*
 * Validates Edwin nameplate values through the shared validator after normalizing bearing part
 * numbers. A purely numeric part number of three to five digits is left-padded with zeros to six
 * digits, in place on the model, before the base check runs.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class NameplateValidatorEdwin : NameplateValidatorBase
    {
        private const int MaxNumberOfDigits = 6;
        private const int MinNumberOfDigits = 2;

        public NameplateValidatorEdwin(ILocalization localization, MeasurementUnitUtils measurementUnitUtils) : base(localization, measurementUnitUtils)
        {
        }

        public override async Task<(bool isValid, string message)> ValidateValueAsync(NameplateModel nameplateModel)
        {
            if (nameplateModel.PropertyType == "Bearing_PartNumber" && nameplateModel.PrimaryValue != null)
            {
                // Check if part number has only digits and number of digits is between 2 and 6, in that case add 0 to the beginning way to have 6 digits
                if (nameplateModel.PrimaryValue.Length < MaxNumberOfDigits && nameplateModel.PrimaryValue.Length > MinNumberOfDigits && nameplateModel.PrimaryValue.ToCharArray().All(char.IsDigit))
                {
                    // For example, "1234" becomes "001234", while "12" and "123456" fall outside
                    // the length bounds and stay unchanged. The model stays changed even if the
                    // base check later rejects it.
                    nameplateModel.PrimaryValue = nameplateModel.PrimaryValue.PadLeft(6, '0');
                }
            }

            return await base.ValidateValueAsync(nameplateModel);
        }
    }
}
