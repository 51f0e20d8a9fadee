/*
 * Turns one Edwin measurement response into lists of named measurement data fields, one list per
 * trend entry, with the fields chosen by firmware version. The one-line overrides give the base
 * mapper the trend entries, each entry's timestamp in seconds and the firmware version.
 * MapMeasurementPoint builds the fields for one entry.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement
{
    public class MeasurementsMapperEdwin : MeasurementsMapperBase<EdwinMeasurementResponse, EdwinTrend>
    {
        public MeasurementsMapperEdwin(IAppParameters appParameters) : base(appParameters)
        {
        }

        /// <summary>
        /// Eight fields are always added, and the rest depend on two firmware thresholds. At or
        /// above Ver3_2_8 an entry gets 16 fields: the eight common ones, four velocity and race
        /// indices, brownout, battery, a peak and a crest factor. Between Ver2019_04_03_2 and
        /// Ver3_2_8 it gets 15, with IndexCageRace in place of brownout and battery. Below
        /// Ver2019_04_03_2 it gets 11.
        /// </summary>
        protected override IList<MeasurementDataField> MapMeasurementPoint(EdwinTrend trend, string firmwareVersion)
        {
            var trendDataFields = new List<MeasurementDataField>
            {
                MeasurementDataField.Build("Index", trend.Idx),
                MeasurementDataField.Build("RMS", trend.AccRMS),
                MeasurementDataField.Build("Kurtosis", trend.Kurtosis),
                MeasurementDataField.Build("Skewness", trend.Skewness),
                MeasurementDataField.Build("FormFactor", trend.FormFactor),
                MeasurementDataField.Build("TemperatureBottom", trend.TemperatureBottom),
                MeasurementDataField.Build("BearingFlags", trend.BearingFlags),
                MeasurementDataField.Build("VibrationOverRange", trend.VibrationOverRange),
            };

            // The string is cast to EdwinVersion so that it can be compared with the
            // FirmwareVersions constants.
            if ((EdwinVersion)firmwareVersion >= FirmwareVersions.Ver2019_04_03_2)
            {
                trendDataFields.Add(MeasurementDataField.Build("VelocityRMS", trend.VelRMS));
                trendDataFields.Add(MeasurementDataField.Build("IndexInnerRace", trend.IndexInnerRace));
                trendDataFields.Add(MeasurementDataField.Build("IndexOuterRace", trend.IndexOuterRace));
                trendDataFields.Add(MeasurementDataField.Build("IndexRollerRace", trend.IndexRollerRace));

                // This check sits inside the first one, so the brownout and battery fields need
                // both thresholds to be met.
                if ((EdwinVersion) firmwareVersion >= FirmwareVersions.Ver3_2_8)
                {
                    trendDataFields.Add(MeasurementDataField.Build("BrownoutDetection", trend.BrownoutDetected));
                    trendDataFields.Add(MeasurementDataField.Build("BatteryPercentage", trend.BatteryPercentage));
                }
                else
                {
                    trendDataFields.Add(MeasurementDataField.Build("IndexCageRace", trend.IndexCageRace));
                }

                // Bit 6 of BearingFlags, read as a byte, decides how Peak is labelled and which
                // RMS divides it. When set, it is an acceleration peak over AccRMS; when clear, a
                // velocity peak over VelRMS. Both branches add CrestFactorNew, so each entry gets
                // exactly one.
                if (ByteUtils.GetBit((byte)trend.BearingFlags, 6))
                {
                    trendDataFields.Add(MeasurementDataField.Build("PeakAcc", trend.Peak));
                    // A zero RMS would make the ratio undefined, so CrestFactorNew is then stored
                    // as 0 flagged as not calculable. For example, Peak 6
                    // and AccRMS 2 give 3.
                    if (trend.AccRMS != 0)
                        trendDataFields.Add(MeasurementDataField.Build("CrestFactorNew", Math.Abs(trend.Peak / trend.AccRMS)));
                    else
                        trendDataFields.Add(MeasurementDataField.Build("CrestFactorNew", 0, QualityIndex.CannotBeDetermined, QualityReason.Undefined));
                }
                else
                {
                    trendDataFields.Add(MeasurementDataField.Build("PeakVelocity", trend.Peak));
                    // The zero guard here checks VelRMS, so an entry with a nonzero AccRMS still
                    // gets a non-calculable CrestFactorNew when VelRMS is zero.
                    if (trend.VelRMS != 0)
                        trendDataFields.Add(MeasurementDataField.Build("CrestFactorNew", Math.Abs(trend.Peak / trend.VelRMS)));
                    else
                        trendDataFields.Add(MeasurementDataField.Build("CrestFactorNew", 0, QualityIndex.CannotBeDetermined, QualityReason.Undefined));
                }
            }
            else
            {
                // Older firmware stores the raw Peak under the CrestFactor key, with no division,
                // and adds two extra temperatures.
                trendDataFields.Add(MeasurementDataField.Build("CrestFactor", trend.Peak));
                trendDataFields.Add(MeasurementDataField.Build("TemperatureTop", trend.TemperatureTop));
                trendDataFields.Add(MeasurementDataField.Build("TemperatureMCU", trend.TemperatureMcu));
            }

            return trendDataFields;
        }
        
        protected override IEnumerable<EdwinTrend> GetMeasurementPoints(EdwinMeasurementResponse measurements) => measurements.TrendList;
        protected override long GetMeasurementPointTimestampSeconds(EdwinTrend trend) => trend.Timestamp;
        /// <summary>
        /// A firmware version in the response takes precedence; the asset's version is used only
        /// when the response's version is null.
        /// </summary>
        protected override string GetFirmwareVersion(AssetSensorResponse asset, EdwinMeasurementResponse measurements) => measurements.FirmwareVersion ?? asset.FirmwareVersion;

        /// <summary>
        /// These constants match the literal keys used above, so a renamed key must be changed in
        /// both places. PeakType holds "CrestFactor", the raw-peak key, and CrestFactorType holds
        /// "CrestFactorNew", the computed ratio.
        /// </summary>
        public class TrendKeys
        {
            public const string IndexType = "Index";
            public const string AccRMSType = "RMS";
            public const string KurtosisType = "Kurtosis";
            public const string SkewnessType = "Skewness";
            public const string PeakType = "CrestFactor";
            public const string FormFactorType = "FormFactor";
            public const string TemperatureTopType = "TemperatureTop";
            public const string TemperatureBottomType = "TemperatureBottom";
            public const string TemperatureMcuType = "TemperatureMCU";
            public const string BearingFlagsType = "BearingFlags";
            public const string VelocityRMSType = "VelocityRMS";
            public const string PeakAccType = "PeakAcc";
            public const string PeakVelocityType = "PeakVelocity";
            public const string CrestFactorType = "CrestFactorNew";
            public const string IndexInnerRace = "IndexInnerRace";
            public const string IndexOuterRace = "IndexOuterRace";
            public const string IndexRollerRace = "IndexRollerRace";
            public const string IndexCageRace = "IndexCageRace";
            public const string VibrationOverRange = "VibrationOverRange";
            public const string BatteryPercentage = "BatteryPercentage";
            public const string BrownoutDetection = "BrownoutDetection";
        }
    }
}
