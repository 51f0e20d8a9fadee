/*
 * Validates nameplate models in list order and stops at the first problem, returning false with
 * the message to show. A mandatory field with no value is reported first; otherwise the value is
 * checked against its regular expression. The constructors set only the dependencies a given
 * validator needs. The related-value hook does nothing in the base.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils
{
    public class NameplateValidatorBase : INameplateValidator
    {
        public NameplateValidatorBase(ILocalization localization, MeasurementUnitUtils measurementUnitUtils)
        {
            Localization = localization;
            MeasurementUnitUtils = measurementUnitUtils;
        }

        public NameplateValidatorBase(ILocalization localization, MeasurementUnitUtils measurementUnitUtils, SensorType sensorType)
            : this(localization, measurementUnitUtils) => AssetSensorType = sensorType;

        public NameplateValidatorBase(ILocalization localization, IApiInvoker apiInvoker, IPopupManager popupManager, MeasurementUnitUtils measurementUnitUtils)
            : this(localization, measurementUnitUtils)
        {
            ApiInvoker = apiInvoker;
            Popup = popupManager;
        }

        protected ILocalization Localization { get; }
        protected MeasurementUnitUtils MeasurementUnitUtils { get; }
        protected IApiInvoker ApiInvoker { get; }
        protected IPopupManager Popup { get; }
        protected SensorType? AssetSensorType { get; }

        public virtual async Task<(bool, string)> ValidateAllAsync(IEnumerable<NameplateModel> nameplates, string fwVersion)
        {
            foreach (var nameplate in nameplates)
            {
                if (nameplate.IsMandatory && !HasItemValue(nameplate))
                {
                    // Example: for property name Serial, the text is the localized prefix, a
                    // space, then Serial. Trim drops the trailing space when the name is empty.
                    return (false, $"{Localization.GetString("NameplateError_MandatoryField")} {nameplate.PropertyName}".Trim());
                }
                var (isValid, message) = await ValidateValueAsync(nameplate);
                if (!isValid)
                {
                    return (false, message);
                }
            }
            return (true, null);
        }

        public virtual Task<(bool isValid, string message)> ValidateValueAsync(NameplateModel nameplateModel)
        {
            // Empty values and fields without an expression pass. Regex.IsMatch accepts a match
            // anywhere in the value unless the expression is anchored.
            var isValid = string.IsNullOrEmpty(nameplateModel.PrimaryValue) || string.IsNullOrEmpty(nameplateModel.ValidationExpression)
                || Regex.IsMatch(nameplateModel.PrimaryValue, nameplateModel.ValidationExpression);
            // On failure, the message is the template's validation description, which may be null.
            return Task.FromResult((isValid, isValid ? null : nameplateModel.ValidationDescription));
        }

        public virtual Task CalculateRelevantValuesAsync(NameplateModel nameplateModel, IEnumerable<NameplateModel> nameplates, NameplateData nameplateData,
            string fwVersion, RelevantNameplateValueHandler valueHandler, bool isRemoteDataRequired = true) => Task.CompletedTask;

        /// <summary>
        /// A value of only whitespace counts as present.
        /// </summary>
        protected virtual bool HasItemValue(NameplateModel nameplateModel) => !string.IsNullOrEmpty(nameplateModel.PrimaryValue);
    }
}
