/*
 * Adds SmartSensor family feature builders on top of the base factory: a self-test result is
 * reshaped into nested interface error, magnetometer, accelerometer and microphone models, and a
 * damage report is reduced to its latest event's RMS values. Both end in the base
 * BuildFeatureRequest, so they share its asset identity and timestamp handling.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    /// <summary>
    /// Feature requests shared by the SmartSensor family (motor and pump sensors).
    /// </summary>
    public class FeatureFactorySmartSensorBase : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset, SmartSensorSelfTest selfTest)
        {
            // selfTest must not be null, as its fields are read directly. A null or short
            // magnetometer axes array reads as false for each missing axis.
            return BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.SensorSelfTest, new SensorSelfTestValueModel
            {
                InterfaceError = new InterfaceErrorModel
                {
                    MIC = selfTest.MicrophoneError,
                    SI7055_TEMP = selfTest.SI7055TemperatureError,
                    BMC_TEMP = selfTest.BMC150TemperatureError,
                    ACC = selfTest.AccelerometerError,
                    MAG = selfTest.MagnetometerError
                },
                MagnetometerResult = new MagnetometerResultModel
                {
                    AxisX = selfTest.MagnetometerAxes?.ElementAtOrDefault(0) == true,
                    AxisY = selfTest.MagnetometerAxes?.ElementAtOrDefault(1) == true,
                    AxisZ = selfTest.MagnetometerAxes?.ElementAtOrDefault(2) == true
                },
                AccelerometerResult = new AccelerometerResultModel
                {
                    PositiveDeflection = BuildDeflection(selfTest.AccelerometerPositiveDeflection),
                    NegativeDeflection = BuildDeflection(selfTest.AccelerometerNegativeDeflection)
                },
                MicrophoneResult = new MicrophoneResultModel
                {
                    Rms = selfTest.MicrophoneRms,
                    Mean = selfTest.MicrophoneMean,
                    Max = selfTest.MicrophoneMax,
                    Min = selfTest.MicrophoneMin,
                    Snrs = selfTest.MicrophoneSnrs
                },
                SI7055Temperature = selfTest.SI7055Temperature,
                BMC150Temperature = selfTest.BMC150Temperature
            }));
        }

        /// <summary>
        /// Reports the latest damage event of the report.
        /// </summary>
        public SensorFeatureRequest BuildShockDetectionFeature(AssetSensorResponse asset, SmartSensorDamageReport damageReport)
        {
            // OrderBy then Last picks the event with the latest timestamp; OrderBy is stable, so
            // among equal timestamps the one listed last wins. An empty report throws
            // InvalidOperationException, and a null report or list throws before any request is
            // built.
            var damage = damageReport.DamageReport.OrderBy(d => d.Timestamp).Last();
            return BuildFeatureRequest(asset, Feature.Build(SensorFeatureConstants.ShockDetection, new ShockDetectionValueModel
            {
                AccRmsX = damage.AccRmsX,
                AccRmsY = damage.AccRmsY,
                AccRmsZ = damage.AccRmsZ
            }));
        }

        /// <summary>
        /// Reads up to three axis values in X, Y, Z order; a null array gives all zeros and a short
        /// one zeros the missing axes, so [0.5] becomes X 0.5, Y 0, Z 0.
        /// </summary>
        private static AccelerometerDeflectionModel BuildDeflection(float[] axes)
        {
            return new AccelerometerDeflectionModel
            {
                AxisX = axes?.ElementAtOrDefault(0) ?? 0,
                AxisY = axes?.ElementAtOrDefault(1) ?? 0,
                AxisZ = axes?.ElementAtOrDefault(2) ?? 0
            };
        }
    }
}
