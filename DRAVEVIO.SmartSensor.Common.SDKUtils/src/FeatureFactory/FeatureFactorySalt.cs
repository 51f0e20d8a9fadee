/*
 * Builds the SALT self-test request for an asset by converting the SDK SALTSelfTest into
 * SensorSaltSelfTestValueModel and sending it under SensorSelfTest. The conversion accepts null
 * input: a null self-test becomes a null model, and a null lubrication schedule becomes a null
 * TimeSetting, while the other values are copied one to one.
 */
namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory
{
    using DataModels.Requests;
    using DataModels.Responses;
    using DataModels.SensorFeatureModels;

    using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;

    using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory.Base;

    public class FeatureFactorySalt : FeatureFactoryBase
    {
        public SensorFeatureRequest BuildSelfTestFeature(AssetSensorResponse asset, SALTSelfTest selfTest)
        {
            return BuildFeatureRequest(asset, Feature.Build("SensorSelfTest", BuildSelfTestModel(selfTest)));
        }

        /// <summary>
        /// A null selfTest returns null, which is still handed to Feature.Build, so no exception is
        /// raised in this method for missing data.
        /// </summary>
        private SensorSaltSelfTestValueModel BuildSelfTestModel(SALTSelfTest selfTest)
        {
            // LubricationRecurrence is cast to byte for the model field; MinTemperature,
            // MaxTemperature and RSSI are copied into MinimumTemperature, MaximumTemperature and
            // Rssi, and the rest keep their names.
            return selfTest != null
                ? new SensorSaltSelfTestValueModel
                      {
                          TimeSetting =
                              selfTest.LubricationSchedule != null
                                  ? new SALTLubricationScheduleValueModel
                                        {
                                            LubricationRecurrence =
                                                (byte)selfTest.LubricationSchedule.LubricationRecurrence,
                                            TimeValue = selfTest.LubricationSchedule.TimeValue
                                        }
                                  : null,
                          MinimumTemperature = selfTest.MinTemperature,
                          MaximumTemperature = selfTest.MaxTemperature,
                          SWVersion = selfTest.SWVersion,
                          BatteryLevel = selfTest.BatteryLevel,
                          LastExchange = selfTest.LastExchange,
                          NextExchange = selfTest.NextExchange,
                          Rssi = selfTest.RSSI,
                          OverallDispenseValue = selfTest.OverallDispenseValue,
                          DispenseValue = selfTest.DispenseValue,
                          PurgeCount = selfTest.PurgeCount
                      }
                : null;
        }
    }
}
