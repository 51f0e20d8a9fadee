using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Represents the model of the sensor provided by the sensor details endpoint.
    /// </summary>
    public class SensorDetailsResponse : ObservableDictionary
    {
        /// <summary>
        /// Gets or sets the sensor identifier.
        /// </summary>
        /// <value>
        /// The sensor identifier.
        /// </value>
        public string SensorIdentifier { get; set; }


        /// <summary>
        /// Gets the hardware.
        /// </summary>
        /// <value>
        /// The hardware.
        /// </value>
        public HardwareRevisionResponse Hardware
        {
            // Stored through the base class's Get/Set, unlike the plain auto-properties of this
            // class.
            get { return Get<HardwareRevisionResponse>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets or sets the base firmware version.
        /// </summary>
        /// <value>
        /// The base firmware version.
        /// </value>
        public string BaseFirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the firmware version.
        /// </summary>
        /// <value>
        /// The firmware version.
        /// </value>
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Gets or sets the commissioning date.
        /// </summary>
        /// <value>
        /// The commissioning date.
        /// </value>
        public DateTime? CommissioningDate { get; set; }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>
        /// The properties.
        /// </value>
        public List<SensorPropertyValueResponse> Properties { get; set; }

        /// <summary>
        /// Gets the subscription details.
        /// </summary>
        /// <value>
        /// The subscription details.
        /// </value>
        public SensorSubscriptionDetailsResponse Subscription {
            get { return Get<SensorSubscriptionDetailsResponse>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Gets the sensor features.
        /// </summary>
        /// <value>
        /// The sensor features.
        /// </value>
        public List<SensorFeatureValueRequest> Features
        {
            get { return Get<List<SensorFeatureValueRequest>>(); }
            set
            {
                Set(value);
                // These calls run only when the list itself is replaced, not when its items
                // change.
                OnPropertyChanged(nameof(IsPowerSavingEnabled));
                OnPropertyChanged(nameof(OperatingMode));
            }
        }

        /// <summary>
        /// String keys are matched with the default comparer, which is ordinal and case-sensitive.
        /// </summary>
        public Dictionary<string, bool> FeatureEditAllowedBySubscription { get; set; }

        public bool IsPowerSavingEnabled
        {
            get
            {
                // Takes the first feature keyed exactly "PowerSavingMode"; a value of 1 or "1"
                // means enabled, while "true", 2 or a missing list, feature or value gives false.
                var p = Features?.FirstOrDefault(f => f.FeatureKey == "PowerSavingMode")?.FeatureValue?.ToString();
                return p == "1";
            }
        }

        public OperatingMode OperatingMode
        {
            get
            {
                // A missing list, feature or value yields the enum default; a non-numeric value
                // makes int.Parse throw FormatException, and "3" casts to (OperatingMode)3 even
                // with no such member.
                var p = Features?.FirstOrDefault(f => f.FeatureKey == "OperatingMode")?.FeatureValue?.ToString();
                return p != null ? (OperatingMode)int.Parse(p) : default(OperatingMode);
            }
        }

        public BatteryMode BatteryMode
        {
            get
            {
                // Same lookup as OperatingMode, but a missing value maps to BatteryMode.Unknown
                // rather than the enum default.
                var p = Features?.FirstOrDefault(f => f.FeatureKey == "BatteryMode")?.FeatureValue?.ToString();
                return p != null ? (BatteryMode)int.Parse(p) : BatteryMode.Unknown;
            }
        }
    }
}
