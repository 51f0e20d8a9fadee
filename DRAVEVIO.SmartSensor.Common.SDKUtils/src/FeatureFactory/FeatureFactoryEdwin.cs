/*
 * Turns Edwin sensor results and settings into single-feature requests for an asset, each made
 * with Feature.Build and BuildFeatureRequest from FeatureFactoryBase. Calibration and
 * accelerometer range pass through as given, while other values are derived first: a brownout byte
 * becomes a coarse battery percentage and a bool becomes 0 or 1. The self-test record, flat in the
 * SDK, is regrouped into nested data-model objects by BuildSelfTestModel. No fields are declared,
 * so the calls are independent of each other.
 */
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
    using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
    using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;

    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

    using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

    public class FeatureFactoryEdwin : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset, EdwinSelfTestData selfTest)
        {
            return BuildFeatureRequest(asset, Feature.Build("SensorSelfTest", BuildSelfTestModel(selfTest)));
        }
        
        /// <summary>
        /// Sends the calibration value unchanged under RunningStateCalibration; no range check is
        /// done here.
        /// </summary>
        public SensorFeatureRequest BuildRunningStateCalibrationFeature(AssetSensorResponse asset, double calibration)
        {
            return BuildFeatureRequest(asset, Feature.Build("RunningStateCalibration", calibration));
        }
        
        /// <summary>
        /// The range is sent as the raw int under AccelerometerRangeConfiguration, with no check
        /// against a set of allowed ranges.
        /// </summary>
        public SensorFeatureRequest BuildAccelerometerConfigurationFeature(AssetSensorResponse asset, int range)
        {
            return BuildFeatureRequest(asset, Feature.Build("AccelerometerRangeConfiguration", range));
        }

        /// <summary>
        /// The percentage is not measured but chosen from the brownout byte alone.
        /// </summary>
        public SensorFeatureRequest BuildBatteryPercentageFeature(AssetSensorResponse asset, byte brownoutDetected)
        {
            // Any nonzero byte maps to 10.0 and zero maps to 100.0, so a value of 3 gives 10.0 and
            // a value of 0 gives 100.0.
            double batteryPercentage = (brownoutDetected > 0) ? 10.0: 100.0;
            return BuildFeatureRequest(asset, Feature.Build("BatteryPercentage", batteryPercentage));
        }

        public SensorFeatureRequest BuildSetTriAxisVibrationRawDataFeature(AssetSensorResponse asset, bool triAxisEnabled)
        {
            // Convert.ToInt16 turns the flag into a short, so true is sent as 1 and false as 0.
            return BuildFeatureRequest(asset, Feature.Build("3AxisVibrationRawData", Convert.ToInt16(triAxisEnabled)));
        }

        /// <summary>
        /// Groups the flat SDK counters: the vibration and temperature failed, successful and
        /// timeout counts each form a reading model, started and successful firmware updates form
        /// FirmwareUpdateModel, and the maximum temperature, its timestamp and the three range
        /// counters form TemperatureStatus. The other values are copied across, with NumConnections
        /// and PreviousBootedFWVersion renamed. selfTest is dereferenced without a null check.
        /// </summary>
        private SensorEdwinSelfTestValueModel BuildSelfTestModel(EdwinSelfTestData selfTest)
        {
            return new SensorEdwinSelfTestValueModel()
                       {
                           Index = selfTest.Index, 
                           Timestamp = selfTest.Timestamp, 
                           VibrationReading = new VibrationReadingModel()
                               {
                                   FailedReadings = selfTest.NumberOfVibraionsFailedReadings,
                                   SuccessfullReadings = selfTest.NumberOfVibrationsSuccessfulReadings,
                                   TimeoutReadings = selfTest.NumberOfVibrationsTimeoutReadings
                               },
                           NumberOfBrownoutResets = selfTest.NumberOfBrownoutResets,
                           TemperatureReading = new TemperatureReadingModel()
                           {
                               FailedReadings = selfTest.NumberOfTemperatureFailedReadings,
                               SuccessfullReadings = selfTest.NumberOfTemperatureSuccessfulReadings,
                               TimeoutReadings = selfTest.NumberOfTemperatureTimeoutReadings
                           },
                           NumberOfActivations = selfTest.NumberOfActivations,
                           FirmwareUpdate = new FirmwareUpdateModel()
                               {
                                   StartedUpdates = selfTest.NumberOfFirmwareStartedUpdates,
                                   SuccessfulUpdates = selfTest.NumberOfFirmwareSuccessfulUpdates
                               },
                           NumberOfBroadcastedAdvertisingPackets = selfTest.NumberOfBroadcastedAdvertisingPackets,
                           NumberOfReadBytes = selfTest.NumberOfReadBytes,
                           NumberOfWrittenBytes = selfTest.NumberOfWrittenBytes,
                           NumberOfReadHistorical = selfTest.NumberOfReadHistorical,
                           NumberOfReadTimeseries = selfTest.NumberOfReadTimeseries,
                           TemperatureStatus = new TemperatureStatus()
                           {
                               MaxTemperature = selfTest.MaxTemperature,
                               MaxTemperatureTimestamp = selfTest.MaxTemperatureTimestamp,
                               TempRange50_65 = selfTest.TempRange50_65,
                               TempRangeLess50 = selfTest.TempRangeLess50,
                               TempRangeOver65 = selfTest.TempRangeOver65
                           },
                           NumberOfConnections = selfTest.NumConnections,
                           PreviousBootedFirmwareVersion = selfTest.PreviousBootedFWVersion,
                           LastMeasurementIndex = selfTest.LastMeasurementIndex,
                           LastResetReason = selfTest.LastResetReason,
                           BrownoutOccured = selfTest.BrownoutOccured,
                           FirstRegistrationTimestamp = selfTest.FirstRegistrationTimestamp,
                           RemainingEnergy = selfTest.RemainingEnergy,
                           InitialEnergy = selfTest.InitialEnergy
                       };
        }        
    }
}
