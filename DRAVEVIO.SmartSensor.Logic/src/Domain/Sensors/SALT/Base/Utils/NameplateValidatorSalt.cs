/*
 * Adds SALT rules to the shared nameplate validation. ValidateValueAsync first rewrites the
 * discharge period, a number plus a unit of days, weeks or months, into the allowed ranges and
 * then defers to the base. HasItemValue decides whether that period counts as filled in.
 * CalculateRelevantValuesAsync reacts to edits: a new bearing part number downloads bearing
 * dimensions and writes them into the sibling nameplates, while other bearing or cartridge edits
 * recompute the discharge period with the SALT calculator. Missing dimensions lead to a warning
 * popup instead of a recalculation.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;

using DRAVEVIO.SmartSensor.Common.Utils.Basic;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Utils
{
    public class NameplateValidatorSalt : NameplateValidatorBase
    {
        // The nameplate allows input of days, weeks or months for the SALT discharge period.
        // Days – from 7 days to 63 days; more days are converted to weeks, fewer are raised to 7 days
        // Weeks – up to 26 weeks; more weeks are converted to months (at most 12), zero means 7 days
        // Months – up to 12 months; more months are capped at 12, zero means 7 days

        private const int DaysCountOfWeek = 7;
        /// <summary>
        /// Every conversion below treats a month as 30 days and a week as 7 days.
        /// </summary>
        private const int DaysCountOfMonth = 30;
        private const int MinDischargePeriodDays = 7;
        private const int MaxDischargePeriodDays = 63;
        private const int MaxDischargePeriodWeeks = 26;
        private const int MaxDischargePeriodMonths = 12;
        /// <summary>
        /// A zero count of weeks or months is replaced by the 7-day minimum. It is compared against
        /// the parsed double.
        /// </summary>
        private const int InvalidDischargePeriodValue = 0;

        private readonly NameplateMapperSalt _nameplateMapper;

        public NameplateValidatorSalt(ILocalization localization, MeasurementUnitUtils measurementUnitUtils, IApiInvoker apiInvoker, IPopupManager popupManager,
            NameplateMapperSalt nameplateMapper): base(localization, apiInvoker, popupManager, measurementUnitUtils)
        {
            _nameplateMapper = nameplateMapper;
        }
        /// <summary>
        /// Mutates the model in place before base validation. Only the discharge-period property is
        /// rewritten, only when PrimaryValue parses as a number, and only for the three known
        /// units; anything else reaches the base unchanged.
        /// </summary>
        public override async Task<(bool isValid, string message)> ValidateValueAsync(NameplateModel nameplateModel)
        {
            if (nameplateModel.PropertyType == "SALT_bearingDischargePeriodValue")
            {
                if (ParseUtils.TryParseDouble(nameplateModel.PrimaryValue, out var numericValue))
                {
                    var dischargePeriodType = nameplateModel.SecondaryValue;
                    switch (dischargePeriodType)
                    {
                        case "days":
                            // Discharge period over maximum -> convert to weeks
                            if (numericValue > MaxDischargePeriodDays)
                            {
                                // Whole weeks are obtained by truncation. For example, 100 days
                                // gives 100 / 7 = 14.28, stored as "14" weeks.
                                nameplateModel.PrimaryValue = ((int)(numericValue / DaysCountOfWeek)).ToString();
                                nameplateModel.SecondaryValue = "weeks";
                                // Too many weeks -> convert to months, at most the maximum months value
                                if ((int)(numericValue / DaysCountOfWeek) > MaxDischargePeriodWeeks)
                                {
                                    nameplateModel.PrimaryValue = Math.Min((int)(numericValue / DaysCountOfMonth), MaxDischargePeriodMonths).ToString();
                                    nameplateModel.SecondaryValue = "months";
                                }
                            }
                            // Discharge period under minimum -> autocorrect to minimum days value
                            else if (numericValue < MinDischargePeriodDays)
                            {
                                // For example, 3 days becomes 7 days with the unit unchanged.
                                // Values from 7 to 63 keep their original text, fractions
                                // included.
                                nameplateModel.PrimaryValue = MinDischargePeriodDays.ToString();
                            }
                            break;
                        case "weeks":
                            // Discharge period zero, keep discharge period 7 days
                            if (numericValue == InvalidDischargePeriodValue)
                            {
                                nameplateModel.PrimaryValue = MinDischargePeriodDays.ToString();
                                nameplateModel.SecondaryValue = "days";
                            }
                            // Discharge period over maximum -> convert to months, at most the maximum months value
                            else if (numericValue > MaxDischargePeriodWeeks)
                            {
                                // For example, 30 weeks gives 30 * 7 / 30 = 7 months, and 60 weeks
                                // gives 14, capped to 12.
                                nameplateModel.PrimaryValue = Math.Min((int)(numericValue * DaysCountOfWeek / DaysCountOfMonth), MaxDischargePeriodMonths).ToString();
                                nameplateModel.SecondaryValue = "months";
                            }
                            break;
                        case "months":
                            // Discharge period zero, keep discharge period 7 days
                            if (numericValue == InvalidDischargePeriodValue)
                            {
                                nameplateModel.PrimaryValue = MinDischargePeriodDays.ToString();
                                nameplateModel.SecondaryValue = "days";
                            }
                            // Discharge period over maximum -> autocorrect to maximum month value
                            else if (numericValue > MaxDischargePeriodMonths)
                            {
                                // For example, 18 months becomes 12. Values from 1 to 12 are left
                                // as entered.
                                nameplateModel.PrimaryValue = MaxDischargePeriodMonths.ToString();
                            }
                            break;
                    }
                }
            }
            // Base validation always runs, on the corrected values when a correction was made.
            return await base.ValidateValueAsync(nameplateModel);
        }
        
        /// <summary>
        /// Called after a nameplate edit so that dependent nameplates in the same list can be
        /// refilled.
        /// </summary>
        public override async Task CalculateRelevantValuesAsync(NameplateModel nameplateModel, IEnumerable<NameplateModel> nameplates, NameplateData nameplateData,
            string fwVersion, RelevantNameplateValueHandler valueHandler, bool isRemoteDataRequired)
        {
            // If the bearing part number nameplate changed, download the bearing data for that part number
            if (nameplateModel.PropertyType == "SALT_bearingPartNumber" && isRemoteDataRequired)
            {
                // The progress indicator covers the download. It is hidden after the awaited API
                // call returns, whichever handler ran.
                await Popup.ShowProgressAsync(Localization.GetString("Text_DownloadingBearingData"), true);

                var bearingPartNumber = nameplateModel.PrimaryValue;
                await ApiInvoker.InvokeAsync(AssetApi.GetBearingData(bearingPartNumber)
                        .OnSuccess((BearingDataResponse response) =>
                        {
                            SetBearingData(nameplates, response, nameplateData);
                        })
                        .OnFailure((ApiError apiError) =>
                        {
                            // On failure, all three dimensions are listed as not downloaded, and
                            // their nameplates keep their previous values.
                            var notDownloadedValues = "\n" + Localization.GetString("SALT_bearingOuterDiameter") +
                                                       "\n" + Localization.GetString("SALT_bearingInnerDiameter") +
                                                       "\n" + Localization.GetString("SALT_bearingWidth");
                            ShowBearingDataWarningPopup(notDownloadedValues);
                        })
                );
                await Popup.HideProgressAsync();
            }
            else if (IsCalculatorNameplate(nameplateModel))
            {
                SetDischargePeriod(nameplates, nameplateData);
            }
        }

        /// <summary>
        /// Decides whether the discharge period counts as filled in. For example, 5 days and 70
        /// days fail, while 10 weeks and 3 months pass. An unknown unit needs at least 7.
        /// </summary>
        protected override bool HasItemValue(NameplateModel nameplateModel)
        {
            if (nameplateModel.PropertyType == "SALT_bearingDischargePeriodValue")
            {
                if (ParseUtils.TryParseDouble(nameplateModel.PrimaryValue, out var primaryValue))
                {
                    var dischargePeriodValue = nameplateModel.SecondaryValue;
                    return dischargePeriodValue switch
                    {
                        "days" => primaryValue >= MinDischargePeriodDays && primaryValue <= MaxDischargePeriodDays,
                        "weeks" => primaryValue > 0 && primaryValue <= MaxDischargePeriodWeeks,
                        "months" => primaryValue > 0 && primaryValue <= MaxDischargePeriodMonths,
                        _ => primaryValue >= MinDischargePeriodDays,
                    };
                }
                // Reached only when PrimaryValue does not parse, so any non-empty text counts as a
                // value.
                return !string.IsNullOrEmpty(nameplateModel.PrimaryValue);
            }
            return base.HasItemValue(nameplateModel);
        }

        private void SetBearingData(IEnumerable<NameplateModel> nameplates, BearingDataResponse response, NameplateData nameplateData)
        {
            // These lookups can return null. The lines below dereference all three, so the list
            // must contain each dimension nameplate.
            var bearingOuterDiameter = nameplates.FirstOrDefault(x => x.PropertyType.Equals("SALT_bearingOuterDiameter"));
            var bearingInnerDiameter = nameplates.FirstOrDefault(x => x.PropertyType.Equals("SALT_bearingInnerDiameter"));
            var bearingWidth = nameplates.FirstOrDefault(x => x.PropertyType.Equals("SALT_bearingWidth"));

            // A zero (default) dimension from the server is written as an empty string, which
            // marks it as not identified below.
            bearingOuterDiameter.PrimaryValue = response.BearingOuterDiameter != default ? response.BearingOuterDiameter.ToString() : string.Empty;
            bearingInnerDiameter.PrimaryValue = response.BearingInnerDiameter != default ? response.BearingInnerDiameter.ToString() : string.Empty;
            bearingWidth.PrimaryValue = response.BearingWidth != default ? response.BearingWidth.ToString() : string.Empty;

            var bearingOuterDiameterNameplateData = (IsEmpty: string.IsNullOrEmpty(bearingOuterDiameter.PrimaryValue), Text: Localization.GetString("SALT_bearingOuterDiameter"));
            var bearingInnerDiameterNameplateData = (IsEmpty: string.IsNullOrEmpty(bearingInnerDiameter.PrimaryValue), Text: Localization.GetString("SALT_bearingInnerDiameter"));
            var bearingWidthNameplateData = (IsEmpty: string.IsNullOrEmpty(bearingWidth.PrimaryValue), Text: Localization.GetString("SALT_bearingWidth"));

            // The warning is shown only when all three dimensions are empty. Inside this branch
            // every IsEmpty flag is true, so the message lists all three labels.
            var areAllNotIdentifiedValue = bearingOuterDiameterNameplateData.IsEmpty &&
                                            bearingInnerDiameterNameplateData.IsEmpty &&
                                            bearingWidthNameplateData.IsEmpty;
            if (areAllNotIdentifiedValue)
            {
                var notDownloadedValues = string.Empty;
                if (bearingOuterDiameterNameplateData.IsEmpty)
                    notDownloadedValues += "\n" + bearingOuterDiameterNameplateData.Text;
                if (bearingInnerDiameterNameplateData.IsEmpty)
                    notDownloadedValues += "\n" + bearingInnerDiameterNameplateData.Text;
                if (bearingWidthNameplateData.IsEmpty)
                    notDownloadedValues += "\n" + bearingWidthNameplateData.Text;

                ShowBearingDataWarningPopup(notDownloadedValues);
            }
            else
            {
                // If at least one dimension arrived, the discharge period is recalculated.
                SetDischargePeriod(nameplates, nameplateData);
            }
        }

        /// <summary>
        /// Async void, so callers continue without waiting for the user to dismiss the warning.
        /// </summary>
        private async void ShowBearingDataWarningPopup(string notDownloadedValues)
        {
            await Popup.ShowMessageAsync(Localization.GetString("Text_Warning"),
                                         string.Format(Localization.GetString("BearingDataNotDownloaded"), notDownloadedValues),
                                         cancelText: Localization.GetString("Button_OK"));
        }

        private bool IsCalculatorNameplate(NameplateModel nameplate)
        {
            // Bearing and cartridge properties both feed the calculator, so editing either
            // triggers a recalculation.
            return AssetPropertyConstants.IsSALTBearingProperty(nameplate.PropertyType) ||
                    AssetPropertyConstants.IsSALTCartridgeProperty(nameplate.PropertyType);
        }

        /// <summary>
        /// Builds a calculator request from nameplateData, not from the nameplates list, computes
        /// the lubrication schedule, and writes its time value and unit into the discharge-period
        /// nameplate.
        /// </summary>
        private void SetDischargePeriod(IEnumerable<NameplateModel> nameplates, NameplateData nameplateData)
        {
            var calculator = new SALTCalculator();
            var saltCalcRequest = _nameplateMapper.MapToCalculatorRequest(nameplateData);

            var calculation = calculator.CalculateLubricationSchedule(saltCalcRequest);

            var dischargePeriodNameplate = nameplates.FirstOrDefault(x => x.PropertyType.Equals("SALT_bearingDischargePeriodValue"));

            // Without a discharge-period nameplate, the calculation is discarded.
            if (dischargePeriodNameplate != null)
            {
                var recurrence = calculation.LubricationRecurrence.ToString().ToLowerInvariant();
                dischargePeriodNameplate.PrimaryValue = calculation.TimeValue.ToString();
                // The recurrence enum name, lowercased, must match a label in
                // AvailableSecondaryValues; a recurrence named Weeks, for example, would match
                // "weeks". If there is no match or no list, the unit falls back to "days" while
                // PrimaryValue still holds the calculated time value.
                dischargePeriodNameplate.SecondaryValue = dischargePeriodNameplate.AvailableSecondaryValues?.FirstOrDefault(p => p.Label == recurrence)?.Label ?? "days";
            }
        }
    }
}
