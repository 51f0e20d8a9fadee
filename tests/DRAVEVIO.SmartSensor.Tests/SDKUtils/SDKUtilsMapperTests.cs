/*
 * Runs the SDKUtils mappers and factories, resolved from one Autofac container built from the
 * SDKUtils module, on models that the SDK commands read from the simulated sensors through
 * SdkTestHost. The tests cover measurements to trend data, nameplate and sensor configuration in
 * both directions, and features built from self-test, damage and power-saving data. They also
 * cover the raw data request round trip and result, and sensor type and firmware checks. Every
 * feature and mapping is built for the same static pump asset. A local IAppParameters gives the
 * app version that ends up in mapped data.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Measurement;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.PowerSaving;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.SensorConfig;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Tests.Sdk;
using DRAVEVIO.SmartSensor.Tests.Sdk.SmartSensor;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.SDKUtils
{
    /// <summary>
    /// The mappers and factories as the jobs get them (the SDKUtils module), on SDK models read
    /// from the simulated sensors.
    /// </summary>
    [Collection(SdkTestHost.Name)]
    public class SDKUtilsMapperTests
    {
        /// <summary>
        /// The motor sensor's identifier on the simulated sensors.
        /// </summary>
        private const string Motor = "10150003";

        /// <summary>
        /// Built once and shared by every test in the class.
        /// </summary>
        private static readonly IContainer Container = BuildContainer();

        /// <summary>
        /// Every mapped result is built for this asset, whose id 7, unique id "asset-7" and pump
        /// device the asserts expect back.
        /// </summary>
        private static readonly AssetExtendedResponse Asset = new AssetExtendedResponse { AssetID = 7, UniqueID = "asset-7", DeviceID = SmartSensorCommandsTests.Pump, SensorType = SensorType.Pump };

        private static IContainer BuildContainer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<SDKUtilsModule>();
            // Mappers that need the app version get it from here; its "1.2.3" reappears as
            // ApplicationVersion in the mapped measurements.
            builder.RegisterInstance<IAppParameters>(new AppParameters());
            return builder.Build();
        }

        private static T Get<T>() => Container.Resolve<T>();

        [Fact]
        public async Task PumpSensorMeasurementsBecomeTrendData()
        {
            // Recorder.Of gives a listener for the command along with the recorder of its calls;
            // only the listener is needed here.
            var (listener, _) = Recorder.Of<IPumpSensorListener>();
            var response = await PumpSensorCommands.Instance.ReadMeasurements.ExecuteAsync(await SdkTestHost.DeviceAsync(SmartSensorCommandsTests.Pump), listener, new PumpSensorMeasurementsRequest());
            var mapper = Get<MeasurementsMapperPumpSensor>();

            var data = mapper.Map(Asset, response);

            // The asset's ids, the sensor firmware "2.5.1" and the app version "1.2.3" are all
            // carried into the mapped data.
            Assert.Equal((7, "asset-7", "2.5.1", "1.2.3"), (data.AssetID, data.AssetUniqueID, data.FirmwareVersion, data.ApplicationVersion));
            Assert.Equal(2, data.TrendData.Count);
            Assert.Equal(new DateTime(2023, 11, 14, 23, 13, 20, DateTimeKind.Utc), data.TrendData[1].MeasurementCreatedOn);
            // Each of the two trend entries holds one PumpTemperature value: "31.5" and "32", with
            // no decimal shown for the whole number.
            Assert.Equal(new[] { "31.5", "32" }, data.TrendData.Select(t => t.TrendValues.Single(v => v.MeasurementTypeCode == "PumpTemperature").Value));
            // Without an asset, the mapper returns null.
            Assert.Null(mapper.Map(null, response));
        }

        [Fact]
        public async Task CoMoMotorNameplateMapsBothWays()
        {
            var (listener, _) = Recorder.Of<ICoMoMotorListener>();
            var nameplate = await CoMoMotorCommands.Instance.ReadNameplate.ExecuteAsync(await SdkTestHost.DeviceAsync(Motor), listener);
            var mapper = Get<NameplateMapperCoMoMotor>();

            // Nameplate to property data gives, for example, "230" for Nameplate_Voltage and
            // "Synchronous" for ShaftRotationType.
            var data = mapper.Map(nameplate);
            Assert.Equal("230", Value(data, "Nameplate_Voltage"));
            Assert.Equal("Synchronous", Value(data, "ShaftRotationType"));

            data.Single(p => p.AssetPropertyType == "Nameplate_Voltage").AssetPropertyValue = "240";
            var written = mapper.Map(data);
            // Mapping back writes into the nameplate object that was read, not into a new one.
            // That is how the edited "240" shows up as 240f in MotorConfig2.Voltage.
            Assert.Same(nameplate, written);
            Assert.Equal(240f, written.MotorConfig2.Voltage);
            // An empty nameplate still yields a RatedSlip property, with an empty string as its
            // value.
            Assert.Equal("", Value(mapper.Map(new CoMoMotorNameplate()), "RatedSlip"));
        }

        [Fact]
        public async Task FeaturesCarryTheAssetAndTheSensorData()
        {
            var (listener, recorder) = Recorder.Of<ICoMoGenericListener>();
            await CoMoGenericCommands.Instance.ReadMeasurements.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, new CoMoMeasurementsRequest { IsSelfTestRequired = true });
            var (smartListener, _) = Recorder.Of<ISmartSensorListener>();
            var damage = await SmartSensorBaseCommands.Instance.ReadDamageReport.ExecuteAsync(await SdkTestHost.DeviceAsync(SmartSensorCommandsTests.Pump), smartListener);

            // The self-test model is the first argument the listener recorded for
            // OnSelfTestComplete during the measurement read.
            var selfTest = Get<FeatureFactoryCoMo>().BuildSelfTestFeature(Asset, (CoMoSelfTest)recorder.Args("OnSelfTestComplete")[0]);
            var shock = Get<FeatureFactoryPump>().BuildShockDetectionFeature(Asset, damage);

            // The feature takes its identity from the asset, so a self test read from the generic
            // sensor still carries the pump's identifier and sensor type.
            Assert.Equal(("asset-7", SmartSensorCommandsTests.Pump, (int)SensorType.Pump), (selfTest.UniqueId, selfTest.SensorIdentifier, selfTest.SensorTypeId));
            Assert.Equal("SensorSelfTest", selfTest.Features.Single().FeatureKey);
            Assert.IsType<SensorCoMoSelfTestValueModel>(selfTest.Features.Single().FeatureValue);
            Assert.Equal(12.5f, ((ShockDetectionValueModel)shock.Features.Single(f => f.FeatureKey == "ShockDetection").FeatureValue).AccRmsX);
        }

        [Fact]
        public void PowerSavingOverMidnightIsSplitOverTwoDays()
        {
            // The period from 22:00 to 04:00 crosses midnight.
            var config = new PowerSavingConfig(new PowerSavingPeriod(TimeSpan.FromHours(22), TimeSpan.FromHours(4))) { IsEnabled = true };

            var sensorConfig = Get<PowerSavingConfigMapperSmartSensor>().Map(config);
            var feature = Get<FeatureFactorySmartSensor>().BuildPowerSavingFeature(Asset, config);

            var monday = sensorConfig.WeekConfig[DayOfWeek.Monday].TimePeriods.Select(p => (p.Start, p.End));
            // Monday holds two periods, 00:00 to 02:00 and 22:00 to 24:00, where
            // TimeSpan.FromDays(1) marks the end of the day. They are sorted by start because
            // their stored order is not asserted.
            Assert.Equal(new[] { (TimeSpan.Zero, TimeSpan.FromHours(2)), (TimeSpan.FromHours(22), TimeSpan.FromDays(1)) }, monday.OrderBy(p => p.Start));
            // An enabled config gives PowerSavingMode the value "1".
            Assert.Equal("1", feature.Features.Single(f => f.FeatureKey == "PowerSavingMode").FeatureValue);
        }

        [Fact]
        public async Task RawDataRequestRoundTripsAndTheResultTellsTheOutcome()
        {
            var (listener, _) = Recorder.Of<ICoMoListener>();
            // Requests 4 samples at 6660 Hz with range 16 from the second accelerometer, together
            // with a battery read.
            var request = new CoMoRawDataRequest
            {
                Accelerometer2Request = new CoMoRawDataAccRequest { SamplingRate = 6660, SampleCount = 4, Range = 16 },
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest { HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest() }
            };
            var raw = await CoMoGenericCommands.Instance.ReadRawData.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener, request);
            var mapper = Get<RawDataRequestMapperCoMo>();
            var factory = Get<RawDataFactoryBase>();

            // The SDK request maps to a model keyed by request and parameter type, and the model
            // maps back to the same sample count.
            var model = mapper.Map(raw.RequestParameters);
            Assert.Equal(6660f, model.Requests[RawDataRequestType.Accelerometer2].Parameters[RawDataParameterType.SamplingRate]);
            Assert.True(model.Requests.ContainsKey(RawDataRequestType.HwSyncBatteryRead));
            Assert.Equal(4u, mapper.Map(model).Accelerometer2Request.SampleCount);

            // With the first flag true, the status is "0" even though InternalError is passed, and
            // the bytes are kept as the same array.
            var result = factory.BuildRawDataResult(Asset, true, false, raw.Bytes, model, OnDemandCollectionStatus.InternalError);
            Assert.Same(raw.Bytes, result.RawDataValue.Values.Single().Value);
            Assert.Equal("0", result.RawDataStatus.Features.Single().FeatureValue);
            // With the first flag false and the second true, there is no value, and the status is
            // ConnectionFailed in place of the InternalError passed.
            var failed = factory.BuildRawDataResult(Asset, false, true, null, model, OnDemandCollectionStatus.InternalError);
            Assert.Null(failed.RawDataValue);
            Assert.Equal(((int)OnDemandCollectionStatus.ConnectionFailed).ToString(), failed.RawDataStatus.Features.Single().FeatureValue);
        }

        [Fact]
        public async Task CoMoSensorConfigMapsBothWays()
        {
            var (listener, _) = Recorder.Of<ICoMoGenericListener>();
            var sensorConfig = await CoMoGenericCommands.Instance.ReadConfig.ExecuteAsync(await SdkTestHost.DeviceAsync(SdkTestHost.Generic), listener);
            var mapper = Get<SensorConfigMapperCoMo>();

            var config = mapper.Map(sensorConfig);
            // The unit's config reads as a 60-minute measurement interval, not marked as modified.
            Assert.Equal((TimeSpan.FromMinutes(60), false), (config.MeasurementInterval, config.IsModifiedFlag));

            config.MeasurementInterval = TimeSpan.FromMinutes(30);
            var written = mapper.Map(config);
            // A 30-minute interval is written as TrendInterval 30, while BleSlowAdvDuration is
            // 3600.
            Assert.Equal((30, 3600u), (written.TrendInterval, written.BleSlowAdvDuration));
        }

        [Fact]
        public async Task ScannedDevicesGetTheirSensorType()
        {
            // The sensor type key is taken from the scanned device: CoMoBaseGeneric for the
            // generic sensor and Pump for the pump.
            Assert.Equal(SensorTypeKey.CoMoBaseGeneric, SensorTypeUtils.GetSensorTypeKey(await SdkTestHost.DeviceAsync(SdkTestHost.Generic)));
            Assert.Equal(SensorTypeKey.Pump, SensorTypeUtils.GetSensorTypeKey(await SdkTestHost.DeviceAsync(SmartSensorCommandsTests.Pump)));
            // For Edwin, "3.2.8" counts as newer than or equal to "2019.04.03.2". For CoMoBase,
            // "5.10.0" is older than "5.11" because 10 is less than 11.
            Assert.True(FirmwareUtils.IsFwNewerOrEquals("3.2.8", "2019.04.03.2", SensorType.Edwin));
            Assert.False(FirmwareUtils.IsFwNewerOrEquals("5.10.0", "5.11", SensorType.CoMoBase));
        }

        /// <summary>
        /// Single throws if the key is missing or present more than once, which fails the calling
        /// test.
        /// </summary>
        private static string Value(NameplateData data, string key) => data.Single(p => p.AssetPropertyType == key).AssetPropertyValue;

        /// <summary>
        /// Stands in for the platform's app parameters.
        /// </summary>
        private class AppParameters : IAppParameters
        {
            public string GetAppVersion() => "1.2.3";
        }
    }
}
