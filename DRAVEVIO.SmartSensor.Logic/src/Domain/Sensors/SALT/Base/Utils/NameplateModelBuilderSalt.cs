/*
 * Adapts the shared nameplate builder for one sensor type so that bearing and cartridge details
 * can be entered by scanning a QR code. A scanned string is trimmed and routed by the target
 * property. Comma-separated passport codes fill thirteen bearing fields, and dash-separated
 * cartridge codes fill six cartridge fields. Each value is written straight into the matching
 * model's PrimaryValue. The discharge period is shown as one model carrying a value and a unit:
 * the unit property is hidden from the list, offered as a secondary value and written back as its
 * own property when nameplate data is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Utils
{
    public class NameplateModelBuilderSalt : NameplateModelBuilderBase
    {
        /// <summary>
        /// Holds the display strings decoded from a passport QR code, one per bearing nameplate
        /// field.
        /// </summary>
        private class BearingInfo
        {
            public string BearingPartNumber { get; set; }

            public string BearingType { get; set; }

            public string BearingOuterDiameter { get; set; }

            public string BearingInnerDiameter { get; set; }

            public string BearingWidth { get; set; }

            public string BearingNominalSpeed { get; set; }

            public string BearingShaftOrientation { get; set; }

            public string DustAndMoisture { get; set; }

            public string ShockAndVibration { get; set; }

            public string HighLoad { get; set; }

            public string Temperature { get; set; }

            public string OperatingHours { get; set; }

            public string OperatingDays { get; set; }
        }

        /// <summary>
        /// Holds the values decoded from a cartridge QR code. Capacity, grease type and fill
        /// location are already mapped to display text.
        /// </summary>
        private class CartridgeInfo
        {
            public string CartridgePartNumber { get; set; }

            public string CartridgeCapacity { get; set; }

            public string CartridgeGreaseType { get; set; }

            public string CartridgeFillDate { get; set; }

            public string CartridgeFillLocation { get; set; }

            public string CartridgeBatchNumber { get; set; }
        }

        /// <summary>
        /// Single-character code fields are looked up by their first char. The validator rejects
        /// any code not in this map before the parser indexes it.
        /// </summary>
        private static readonly Dictionary<char, string> _bearingTypeMap = new Dictionary<char, string>()
        {
            { '0', "Ball" },
            { '1', "Spherical" },
            { '2', "Tapered" },
            { '3', "Other" },
        };

        private static readonly Dictionary<char, string> _shaftOrientationMap = new Dictionary<char, string>()
        {
            { '0', "Horizontal" },
            { '1', "Vertical" },
        };

        /// <summary>
        /// Keyed by the whole field string rather than a char because codes such as "12" and "24"
        /// have two digits.
        /// </summary>
        private static readonly Dictionary<string, string> _operatingHoursMap = new Dictionary<string, string>()
        {
            { "8", "8 hours" },
            { "12", "12 hours" },
            { "16", "16 hours" },
            { "24", "24 hours" },
        };

        private static readonly Dictionary<char, string> _operatingDaysMap = new Dictionary<char, string>()
        {
            { '1', "1 day" },
            { '2', "2 days" },
            { '3', "3 days" },
            { '4', "4 days" },
            { '5', "5 days" },
            { '6', "6 days" },
            { '7', "7 days" },
        };

        /// <summary>
        /// Looked up with the second character of the first dash-separated cartridge segment. The
        /// first character is never checked.
        /// </summary>
        private static readonly Dictionary<char, string> _cartridgeCapacityMap = new Dictionary<char, string>()
        {
            { 'S', "LC60" },
            { 'M', "LC120" },
            { 'L', "LC250" },
            { 'X', "LC500" },
        };

        private static readonly Dictionary<char, string> _cartridgeFillLocationMap = new Dictionary<char, string>()
        {
            { '0', "USA" },
            { '1', "Germany" },
            { '2', "Australia" },
        };

        private static readonly Dictionary<char, string> _cartridgeGreaseTypeMap = new Dictionary<char, string>()
        {
            { '0', "Mineral" },
            { '1', "Synthetic" },
        };

        /// <summary>
        /// Supplies the success and error texts returned from QR reads.
        /// </summary>
        private readonly ILocalization _localization;

        public NameplateModelBuilderSalt(SensorTypeKey sensorTypeKey, ILocalization localization,
            PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) :
            base(sensorTypeKey, localization, packageDropRepository, measurementUnitUtils) => _localization = localization;

        /// <summary>
        /// Builds the base parameter list first, then sets a maximum input length on specific SALT
        /// fields in that list.
        /// </summary>
        public override async Task<IEnumerable<NameplateModel>> BuildSensorNameplateParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            var mandatoryParameters = await base.BuildSensorNameplateParametersAsync(nameplate, firmwareVersion);
            SetMaxInputLength(mandatoryParameters, "SALT_bearingOuterDiameter", 9);
            SetMaxInputLength(mandatoryParameters, "SALT_bearingInnerDiameter", 9);
            SetMaxInputLength(mandatoryParameters, "SALT_bearingWidth", 9);
            SetMaxInputLength(mandatoryParameters, "SALT_cartridgePartNumber", 6);
            SetMaxInputLength(mandatoryParameters, "SALT_cartridgeFillDate", 4);
            SetMaxInputLength(mandatoryParameters, "SALT_greaseServiceLife", 5);
            SetMaxInputLength(mandatoryParameters, "SALT_adjustedGreaseServiceLife", 5);
            SetMaxInputLength(mandatoryParameters, "SALT_bearingDischargePeriodValue", 2);

            return mandatoryParameters;
        }

        /// <summary>
        /// Delegates to the base builder with true regardless of updateExtras. Afterwards, adds a
        /// property for every model whose type has no entry yet, using the model's PrimaryValue.
        /// </summary>
        public override NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels, bool updateExtras)
        {
            var nameplateData = base.BuildUpdatedNameplateDataForSensor(nameplate, nameplateModels, true);

            foreach (var nameplateModel in nameplateModels)
            {
                // Matching is by exact AssetPropertyType equality, so a model already present in
                // the data is left untouched here.
                var prop = nameplateData
                    .FirstOrDefault(p => p.AssetPropertyType.Equals(nameplateModel.PropertyType));
                if (prop == null)
                {
                    nameplateData.Add(NameplateMapperHelpers.CreateProperty(nameplateModel.PropertyType,
                        nameplateModel.PrimaryValue));
                }
            }

            // The discharge period unit is never listed as its own model. It is rebuilt from the
            // period model's secondary value, and only when the data lacks it.
            if (!nameplateData.Any(n => n.AssetPropertyType == "SALT_bearingDischargePeriodValueType"))
            {
                AddSecondaryValueAsProperty(nameplateData, "SALT_bearingDischargePeriodValue",
                    "SALT_bearingDischargePeriodValueType", nameplateModels);
            }

            // Runs after the add step, so an existing or newly added unit property gets
            // overwritten with the period model's current SecondaryValue.
            if (updateExtras)
            {
                UpdateDischargePeriodTypeProperty(nameplateData, "SALT_bearingDischargePeriodValue",
                    "SALT_bearingDischargePeriodValueType", nameplateModels);
            }

            return nameplateData;
        }

        /// <summary>
        /// Extra handling applies only when includeExtras is set. In that case the discharge period
        /// unit is appended from the period model's secondary value.
        /// </summary>
        public override NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels,
            NameplateData nameplate, bool includeExtras)
        {
            var nameplateData = base.BuildUpdatedNameplateDataForServer(nameplateModels, nameplate, includeExtras);

            if (includeExtras)
            {
                AddSecondaryValueAsProperty(nameplateData, "SALT_bearingDischargePeriodValue",
                    "SALT_bearingDischargePeriodValueType", nameplateModels);
            }

            return nameplateData;
        }

        /// <summary>
        /// Sets up the discharge period model with a unit picker. It also marks every property in
        /// the bearing or cartridge groups as fillable by QR scan.
        /// </summary>
        protected override NameplateModel BuildNameplateModel(PackageDropAssetProperty templateProp,
            NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels = null)
        {
            var nameplateModel = base.BuildNameplateModel(templateProp, nameplate, nameplateModels);
            if (templateProp.AssetPropertyType == "SALT_bearingDischargePeriodValue")
                UpdateDischargePeriodNameplateModel(nameplateModel, nameplate);

            nameplateModel.IsQREnabled = templateProp.AssetPropertyGroups.Contains("SALTBearingInformation") || templateProp.AssetPropertyGroups.Contains("SALTCartridgeInformation");
            
            return nameplateModel;
        }

        /// <summary>
        /// Hides the discharge period unit property from the editable list, because its value is
        /// edited through the period model's secondary value.
        /// </summary>
        protected override bool IsSensorNameplateProperty(PackageDropAssetProperty p)
        {
            return base.IsSensorNameplateProperty(p) && !p.AssetPropertyType.Equals("SALT_bearingDischargePeriodValueType");
        }

        /// <summary>
        /// Trims the scanned text and routes it by the target property. Bearing properties go to
        /// the passport parser, and every other property goes to the cartridge parser.
        /// </summary>
        public override (bool isValueSet, string errorMessage) SetNameplateQRValue(NameplateModel targetNameplateItem, string qrCodeValue, IEnumerable<NameplateModel> nameplateModels)
        {
            if (AssetPropertyConstants.IsSALTBearingProperty(targetNameplateItem.PropertyType))
                return SetBearingInfoByQrCode(nameplateModels, qrCodeValue.Trim());
            
            return SetCartridgeInfoByQrCode(nameplateModels, qrCodeValue.Trim());
        }

        /// <summary>
        /// Tries the passport format first. If that fails but the text parses as a cartridge code,
        /// an error text is returned telling the user the wrong code type was scanned. If neither
        /// format matches, it returns (false, null) with no message.
        /// </summary>
        private (bool isValueSet, string errorMessage) SetBearingInfoByQrCode(IEnumerable<NameplateModel> nameplateModels, string qrCodeValue)
        {
            var bearingInfo = ParsePassportQR(qrCodeValue);
            if (bearingInfo == null)
            {
                var cartridgeInfo = ParseCartridgeQR(qrCodeValue);
                if (cartridgeInfo == null)
                    return (false, null);
                
                return (false, _localization.GetString("Text_ReadPassportQRError"));
            }

            // Each field is located by its property type and overwritten in place. The passed
            // models therefore change even though nothing is returned but the status.
            var bearingPartNumber = GetNameplate(nameplateModels, "SALT_bearingPartNumber");
            bearingPartNumber.PrimaryValue = bearingInfo.BearingPartNumber;
            var bearingType = GetNameplate(nameplateModels, "SALT_bearingType");
            bearingType.PrimaryValue = bearingInfo.BearingType;
            var bearingOuterDiameter = GetNameplate(nameplateModels, "SALT_bearingOuterDiameter");
            bearingOuterDiameter.PrimaryValue = bearingInfo.BearingOuterDiameter;
            var bearingInnerDiameter = GetNameplate(nameplateModels, "SALT_bearingInnerDiameter");
            bearingInnerDiameter.PrimaryValue = bearingInfo.BearingInnerDiameter;
            var bearingWidth = GetNameplate(nameplateModels, "SALT_bearingWidth");
            bearingWidth.PrimaryValue = bearingInfo.BearingWidth;
            var bearingNominalSpeed = GetNameplate(nameplateModels, "SALT_bearingNominalSpeed");
            bearingNominalSpeed.PrimaryValue = bearingInfo.BearingNominalSpeed;
            var bearingShaftOrientation = GetNameplate(nameplateModels, "SALT_bearingShaftOrientation");
            bearingShaftOrientation.PrimaryValue = bearingInfo.BearingShaftOrientation;
            var dustAndMoisture = GetNameplate(nameplateModels, "SALT_reductionFactorDustAndMoisture10x");
            dustAndMoisture.PrimaryValue = bearingInfo.DustAndMoisture;
            var shockAndVibration = GetNameplate(nameplateModels, "SALT_reductionFactorShockLoadAndVibration10x");
            shockAndVibration.PrimaryValue = bearingInfo.ShockAndVibration;
            var highLoad = GetNameplate(nameplateModels, "SALT_reductionFactorHighLoad10x");
            highLoad.PrimaryValue = bearingInfo.HighLoad;
            var temperature = GetNameplate(nameplateModels, "SALT_reductionFactorTemperature10x");
            temperature.PrimaryValue = bearingInfo.Temperature;
            var operatingHours = GetNameplate(nameplateModels, "SALT_operatingTimeOfBearingInHoursPerDay");
            operatingHours.PrimaryValue = bearingInfo.OperatingHours;
            var operatingDays = GetNameplate(nameplateModels, "SALT_workingDaysTable");
            operatingDays.PrimaryValue = bearingInfo.OperatingDays;

            return (true, _localization.GetString("Text_ReadPassportQRSuccess"));
        }

        /// <summary>
        /// Splits on commas and validates all thirteen fields before decoding. That order lets
        /// every map lookup below index without a key check.
        /// </summary>
        private BearingInfo ParsePassportQR(string qrCode)
        {
            var qrParts = qrCode.Split(',');
            if (!IsPassportQRValid(ref qrParts))
                return null;

            // Fields 0 and 2 to 5 are copied as raw text. The coded fields 1, 6, 11 and 12 become
            // map labels, and the factor fields 7 to 10 become band labels.
            return new BearingInfo
            {
                BearingPartNumber = qrParts[0],
                BearingType = _bearingTypeMap[qrParts[1][0]],
                BearingOuterDiameter = qrParts[2],
                BearingInnerDiameter = qrParts[3],
                BearingWidth = qrParts[4],
                BearingNominalSpeed = qrParts[5],
                BearingShaftOrientation = _shaftOrientationMap[qrParts[6][0]],
                DustAndMoisture = GetReductionFactor(qrParts[7]),
                ShockAndVibration = GetReductionFactor(qrParts[8]),
                HighLoad = GetHighLoadFactor(qrParts[9]),
                Temperature = GetTemperatureFactor(qrParts[10]),
                OperatingHours = _operatingHoursMap[qrParts[11]],
                OperatingDays = _operatingDaysMap[qrParts[12][0]]
            };
        }

        /// <summary>
        /// The ref modifier is never used to reassign the array. This method only reads the parts
        /// and requires every field to be present and decodable.
        /// </summary>
        private bool IsPassportQRValid(ref string[] qrParts)
        {
            // Requires exactly 13 fields, so a trailing comma, which adds an empty 14th part,
            // fails the check.
            if (qrParts.Length != 13)
                return false;
            // The part number must have at least six characters; its content is not otherwise
            // checked.
            if (qrParts[0].Length < 6)
                return false;
            if (qrParts[1].Length != 1 || !_bearingTypeMap.ContainsKey(qrParts[1][0]))
                return false;
            if (qrParts[2].Length < 1)
                return false;
            if (qrParts[3].Length < 1)
                return false;
            if (qrParts[4].Length < 1)
                return false;
            if (qrParts[5].Length < 1)
                return false;
            // Coded fields must be exactly one character, so "01" fails even though its first char
            // is a known key.
            if (qrParts[6].Length != 1 || !_shaftOrientationMap.Keys.Contains(qrParts[6][0]))
                return false;
            if (qrParts[7].Length < 1 || !IsFactorValid(qrParts[7]))
                return false;
            if (qrParts[8].Length < 1 || !IsFactorValid(qrParts[8]))
                return false;
            if (qrParts[9].Length < 1 || !IsFactorValid(qrParts[9]))
                return false;
            if (qrParts[10].Length < 1 || !IsFactorValid(qrParts[10]))
                return false;
            // Compared against the whole string keys, so "8" passes but "08" does not.
            if (qrParts[11].Length < 1 || !_operatingHoursMap.Keys.Contains(qrParts[11]))
                return false;
            if (qrParts[12].Length != 1 || !_operatingDaysMap.Keys.Contains(qrParts[12][0]))
                return false;

            return true;
        }

        /// <summary>
        /// Accepts factors from 0.1 to 1 inclusive. For example, 0.05 and 1.2 both fail validation.
        /// </summary>
        private bool IsFactorValid(string factorValue)
        {
            var factor = ParseUtils.ParseFloat(factorValue?.ToString());
            return factor <= 1f && factor >= 0.1f;
        }

        /// <summary>
        /// Bands a factor already validated to the 0.1 to 1 range. For example, 1 gives "None", 0.8
        /// gives "Moderate", 0.5 gives "Strong", and 0.4 or 0.1 gives "Very strong", because each
        /// lower boundary is exclusive.
        /// </summary>
        private string GetReductionFactor(string factorValue)
        {
            var factor = ParseUtils.ParseFloat(factorValue?.ToString());
            if (factor == 1f)
                return "None";
            if (factor > 0.7f)
                return "Moderate";
            if (factor > 0.4f)
                return "Strong";

            return "Very strong";
        }

        /// <summary>
        /// Uses the same exclusive bands as the reduction factor plus one more. For example, 0.2
        /// gives "25-35%", and 0.1, the validated minimum, gives "&gt; 35%".
        /// </summary>
        private string GetHighLoadFactor(string factorValue)
        {
            var factor = ParseUtils.ParseFloat(factorValue?.ToString());
            if (factor == 1f)
                return "< 10%";
            if (factor > 0.7f)
                return "10-15%";
            if (factor > 0.4f)
                return "15-25%";
            if (factor > 0.1f)
                return "25-35%";
            return "> 35%";
        }

        /// <summary>
        /// Has no special case for exactly 1, so 1 and 0.8 both give "75 °C". A value of 0.4 falls
        /// through to "85-110 °C".
        /// </summary>
        private string GetTemperatureFactor(string factorValue)
        {
            var factor = ParseUtils.ParseFloat(factorValue?.ToString());
            if (factor > 0.7f)
                return "75 °C";
            if (factor > 0.4f)
                return "75-85 °C";
            if (factor > 0.1f)
                return "85-110 °C";
            return ">110 °C";
        }

        /// <summary>
        /// Mirrors the bearing reader with the formats swapped. A valid passport code here yields
        /// the cartridge error text, and unrecognised text yields (false, null).
        /// </summary>
        private (bool isValueSet, string errorMessage) SetCartridgeInfoByQrCode(IEnumerable<NameplateModel> nameplateModels, string qrCodeValue)
        {
            var cartridgeInfo = ParseCartridgeQR(qrCodeValue);
            if (cartridgeInfo == null)
            {
                var bearingInfo = ParsePassportQR(qrCodeValue);
                if (bearingInfo == null)
                    return (false, null);

                return (false, _localization.GetString("Text_ReadCartridgeQRError"));
            }

            var cartridgePartNumber = GetNameplate(nameplateModels, "SALT_cartridgePartNumber");
            cartridgePartNumber.PrimaryValue = cartridgeInfo.CartridgePartNumber;
            var cartridgeCapacity = GetNameplate(nameplateModels, "SALT_cartridgeCapacity");
            cartridgeCapacity.PrimaryValue = cartridgeInfo.CartridgeCapacity;
            var greaseType = GetNameplate(nameplateModels, "SALT_greaseType");
            greaseType.PrimaryValue = cartridgeInfo.CartridgeGreaseType;
            var cartridgeFillDate = GetNameplate(nameplateModels, "SALT_cartridgeFillDate");
            cartridgeFillDate.PrimaryValue = cartridgeInfo.CartridgeFillDate;
            var cartridgeFillLocation = GetNameplate(nameplateModels, "SALT_cartridgeFillLocation");
            cartridgeFillLocation.PrimaryValue = cartridgeInfo.CartridgeFillLocation;
            var cartridgeBatchNumber = GetNameplate(nameplateModels, "SALT_cartridgeBatchNumber");
            cartridgeBatchNumber.PrimaryValue = cartridgeInfo.CartridgeBatchNumber;

            return (true, _localization.GetString("Text_ReadCartridgeQRSuccess"));
        }

        /// <summary>
        /// Splits on dashes and decodes only after the full string and the segments used have
        /// passed validation.
        /// </summary>
        private CartridgeInfo ParseCartridgeQR(string qrCode)
        {
            var qrParts = qrCode.Split('-');
            if (!IsCartridgeQRValid(qrCode, ref qrParts))
                return null;

            // Segments 3 and 4 are neither stored nor validated. Capacity comes from the second
            // character of segment 0.
            return new CartridgeInfo
            {
                CartridgeCapacity = _cartridgeCapacityMap[qrParts[0][1]],
                CartridgeFillDate = qrParts[1],
                CartridgeBatchNumber = qrParts[2],
                CartridgePartNumber = qrParts[5],
                CartridgeGreaseType = _cartridgeGreaseTypeMap[qrParts[6][0]],
                CartridgeFillLocation= _cartridgeFillLocationMap[qrParts[7][0]]
            };
        }

        /// <summary>
        /// The qrCode argument is needed alongside the parts because the total length is checked on
        /// the raw string.
        /// </summary>
        private bool IsCartridgeQRValid(string qrCode, ref string[] qrParts)
        {
            // With the checked segment sizes 2+4+5+6+1+1 = 19 and seven dashes, a 36-character
            // code leaves exactly 10 characters for segments 3 and 4 combined.
            if (qrCode.Length != 36)
                return false;
            if (qrParts.Length != 8)
                return false;
            // Segment 0 must be two characters, and only its second character is validated against
            // the capacity map.
            if (qrParts[0].Length != 2 || !_cartridgeCapacityMap.ContainsKey(qrParts[0][1]))
                return false;
            if(qrParts[1].Length != 4 || !qrParts[1].All(char.IsDigit))
                return false;
            if (qrParts[2].Length != 5)
                return false;
            // The part number segment must be exactly six digits.
            if (qrParts[5].Length != 6 || !qrParts[5].All(char.IsDigit))
                return false;
            if (qrParts[6].Length != 1 || !_cartridgeGreaseTypeMap.ContainsKey(qrParts[6][0]))
                return false;
            if (qrParts[7].Length != 1 || !_cartridgeFillLocationMap.Keys.Contains(qrParts[7][0]))
                return false;

            return true;
        }

        /// <summary>
        /// Returns the first model with the given property type, or null when none matches.
        /// </summary>
        private NameplateModel GetNameplate(IEnumerable<NameplateModel> nameplateModels, string propertyType)
        {
            return nameplateModels.FirstOrDefault(p => p.PropertyType == propertyType);
        }

        /// <summary>
        /// Sets the unit choices from the available values of the unit property in
        /// AssetTypeProperties. If those properties or that type are absent, the choices end up
        /// null.
        /// </summary>
        private void UpdateDischargePeriodNameplateModel(NameplateModel model, NameplateData nameplate)
        {
            model.AvailableSecondaryValues = AssetTypeProperties?
                .FirstOrDefault(p => p.AssetPropertyType == "SALT_bearingDischargePeriodValueType")?.AvailableValues?
                .Select(p => new MenuItemModel(p.Value)).Cast<IMenuItemModel>().ToList();

            // Uses the unit already stored in the nameplate, with "days" as the fallback value.
            model.SecondaryValue =
                GetValueOrDefault("SALT_bearingDischargePeriodValueType", nameplate, "days");
            model.CanGoNext = false;
        }

        /// <summary>
        /// Copies the period model's SecondaryValue into an existing unit property. It does nothing
        /// when that property is missing, and writes null when no period model is found.
        /// </summary>
        private void UpdateDischargePeriodTypeProperty(NameplateData nameplateData, string dischargePeriod,
            string dischargePeriodType, IEnumerable<NameplateModel> nameplateModels)
        {
            var dischargePeriodTypeProp = nameplateData
                .FirstOrDefault(p => p.AssetPropertyType.Equals(dischargePeriodType));
            if (dischargePeriodTypeProp != null)
            {
                dischargePeriodTypeProp.AssetPropertyValue = nameplateModels
                    .FirstOrDefault(p => p.PropertyType.Equals(dischargePeriod))?.SecondaryValue;
            }
        }
    }
}
