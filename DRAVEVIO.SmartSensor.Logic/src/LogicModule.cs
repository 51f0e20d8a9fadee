/*
 * Autofac module that wires the logic layer: shared services, use cases, sync parts, and for each
 * sensor family its SDK jobs, utilities, firmware, activation, event translators and nameplate
 * classes. Sensor-specific parts are registered keyed by SensorTypeKey, so a consumer that
 * resolves a contract such as a ReadConfig job with a sensor's key gets that family's
 * implementation. The key arrays at the top group the families, and the Job, Keyed and Nameplate
 * helpers turn one line into registrations for every key. Some services also get an unkeyed
 * registration, and for those Autofac's last-registered-wins rule decides the default.
 */
using System;
using Autofac;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Generic.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.HandHeld.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SALT.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Pump.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using static DRAVEVIO.SmartSensor.Common.DataModels.Models.SensorTypeKey;
using Jobs = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic
{
    public partial class LogicModule : Module
    {
        /// <summary>
        /// Base and Light variants share one implementation per profile, so each profile array
        /// holds both keys.
        /// </summary>
        private static readonly SensorTypeKey[] CoMoGeneric = { CoMoBaseGeneric, CoMoLightGeneric };
        private static readonly SensorTypeKey[] CoMoMotor = { CoMoBaseMotor, CoMoLightMotor };
        private static readonly SensorTypeKey[] CoMoPump = { CoMoBasePump, CoMoLightPump };
        /// <summary>
        /// The six profile keys without CoMoOGWimon, for jobs that CoMoOGWimon gets from another
        /// class or not at all.
        /// </summary>
        private static readonly SensorTypeKey[] CoMoProfiles = { CoMoBaseGeneric, CoMoLightGeneric, CoMoBaseMotor, CoMoLightMotor, CoMoBasePump, CoMoLightPump };
        /// <summary>
        /// Every CoMo key, CoMoOGWimon included, for the jobs and utilities common to all of them.
        /// </summary>
        private static readonly SensorTypeKey[] CoMoAll = { CoMoBaseGeneric, CoMoLightGeneric, CoMoBaseMotor, CoMoLightMotor, CoMoBasePump, CoMoLightPump, CoMoOGWimon };
        /// <summary>
        /// SensorTypeKey.SmartSensor is qualified because the bare name would bind to the
        /// DRAVEVIO.SmartSensor namespace before the using static import is consulted.
        /// </summary>
        private static readonly SensorTypeKey[] SmartSensors = { SensorTypeKey.SmartSensor, Pump };
        private static readonly SensorTypeKey[] Msr = { MachSenseRMotor, MachSenseRPump, MachSenseRFan, MachSenseRBearing, MachSenseRGearbox };
        private static readonly SensorTypeKey[] Salt = { SALTStar, SALTUltra };
        private static readonly SensorTypeKey[] Edwins = { Edwin, Gearing };

        /// <summary>
        /// Order matters only where a service is registered more than once for the same key, or
        /// unkeyed: the later registration becomes the default, while a collection resolve returns
        /// all of them.
        /// </summary>
        protected override void Load(ContainerBuilder builder)
        {
            // One logger for the whole container, exposed under every interface it implements.
            builder.RegisterType<AppLogger>().AsImplementedInterfaces().SingleInstance();
            RegisterViewModels(builder);
            RegisterUseCases(builder);
            RegisterSync(builder);
            RegisterServices(builder);
            // The existing SmartSensorBaseCommands.Instance object is handed to the container, so
            // every consumer receives that same object rather than a new one.
            builder.RegisterInstance(SmartSensorBaseCommands.Instance);
            // Each Job line registers one job class under the contract interface for every listed
            // key; a key should appear at most once per contract, or the later line takes that key
            // over.
            Job<ActivateBootloadeModeCoMoJob, Jobs.ActivateBootloaderMode.ISdkJob>(builder, CoMoAll);
            Job<AuthenticateCoMoJob, Jobs.Authenticate.ISdkJob>(builder, CoMoAll);
            Job<ReadBatteryModeCoMoJob, Jobs.ReadBatteryMode.ISdkJob>(builder, CoMoAll);
            Job<ReadFirmwareVersionCoMoJob, Jobs.ReadFirmwareVersion.ISdkJob>(builder, CoMoAll);
            // ResetSensorData is split: the six profile keys use one class and CoMoOGWimon
            // another, so together they still cover every CoMo key.
            Job<ResetSensorDataCoMoJob, Jobs.ResetSensorData.ISdkJob>(builder, CoMoProfiles);
            Job<ResetSensorDataCoMoOGJob, Jobs.ResetSensorData.ISdkJob>(builder, CoMoOGWimon);
            Job<ChangeAssetTypeCoMoJob, Jobs.ChangeAssetType.ISdkJob>(builder, CoMoProfiles);
            Job<ChangeOperatingModeCoMoJob, Jobs.ChangeOperatingMode.ISdkJob>(builder, CoMoAll);
            Job<WriteCommissioningSettingsCoMoJob, Jobs.WriteCommissioningSettings.ISdkJob>(builder, CoMoAll);
            Job<ReadSensorValuesCoMoGenericJob, Jobs.ReadSensorValues.ISdkJob>(builder, CoMoGeneric);
            Job<RetrieveRawDataCoMoGenericJob, Jobs.RetrieveRawData.ISdkJob>(builder, CoMoGeneric);
            Job<RetrieveRawDataCoMoMotorJob, Jobs.RetrieveRawData.ISdkJob>(builder, CoMoMotor);
            Job<RetrieveRawDataCoMoPumpJob, Jobs.RetrieveRawData.ISdkJob>(builder, CoMoPump);
            // HandHeld is a single key, and the params argument lets it be passed without an
            // array.
            Job<AdvancedMeasurementHandHeldJob, Jobs.AdvancedMeasurement.ISdkJob>(builder, HandHeld);
            Job<SetupDeviceMsrJob, Jobs.SetupDevice.ISdkJob>(builder, Msr);
            Job<PurgeSaltJob, Jobs.Purge.ISdkJob>(builder, Salt);
            Job<SelfTestCoMoJob, Jobs.SelfTest.ISdkJob>(builder, CoMoAll);
            Job<WritePasswordCoMoJob, Jobs.WritePassword.ISdkJob>(builder, CoMoAll);
            Job<LoadMeasurementsCoMoGenericJob, Jobs.LoadMeasurements.ISdkJob>(builder, CoMoGeneric);
            Job<ReadConfigCoMoGenericJob, Jobs.ReadConfig.ISdkJob>(builder, CoMoGeneric);
            Job<ReadNameplateCoMoGenericJob, Jobs.ReadNameplate.ISdkJob>(builder, CoMoGeneric);
            Job<WriteConfigCoMoGenericJob, Jobs.WriteConfig.ISdkJob>(builder, CoMoGeneric);
            Job<WriteNameplateCoMoGenericJob, Jobs.WriteNameplate.ISdkJob>(builder, CoMoGeneric);
            Job<LoadMeasurementsCoMoMotorJob, Jobs.LoadMeasurements.ISdkJob>(builder, CoMoMotor);
            Job<ReadConfigCoMoMotorJob, Jobs.ReadConfig.ISdkJob>(builder, CoMoMotor);
            Job<ReadNameplateCoMoMotorJob, Jobs.ReadNameplate.ISdkJob>(builder, CoMoMotor);
            Job<ReadSensorValuesCoMoMotorJob, Jobs.ReadSensorValues.ISdkJob>(builder, CoMoMotor);
            Job<WriteConfigCoMoMotorJob, Jobs.WriteConfig.ISdkJob>(builder, CoMoMotor);
            Job<WriteNameplateCoMoMotorJob, Jobs.WriteNameplate.ISdkJob>(builder, CoMoMotor);
            Job<LoadMeasurementsCoMoPumpJob, Jobs.LoadMeasurements.ISdkJob>(builder, CoMoPump);
            Job<ReadConfigCoMoPumpJob, Jobs.ReadConfig.ISdkJob>(builder, CoMoPump);
            Job<ReadNameplateCoMoPumpJob, Jobs.ReadNameplate.ISdkJob>(builder, CoMoPump);
            Job<ReadSensorValuesCoMoPumpJob, Jobs.ReadSensorValues.ISdkJob>(builder, CoMoPump);
            Job<WriteConfigCoMoPumpJob, Jobs.WriteConfig.ISdkJob>(builder, CoMoPump);
            Job<WriteNameplateCoMoPumpJob, Jobs.WriteNameplate.ISdkJob>(builder, CoMoPump);
            Job<ReadConfigCoMoOGJob, Jobs.ReadConfig.ISdkJob>(builder, CoMoOGWimon);
            Job<ReadNameplateCoMoOGJob, Jobs.ReadNameplate.ISdkJob>(builder, CoMoOGWimon);
            Job<ReadSensorValuesCoMoOGJob, Jobs.ReadSensorValues.ISdkJob>(builder, CoMoOGWimon);
            Job<ReadWHSettingsCoMoOGJob, Jobs.ReadWirelessHartSettings.ISdkJob>(builder, CoMoOGWimon);
            Job<WriteConfigCoMoOGJob, Jobs.WriteConfig.ISdkJob>(builder, CoMoOGWimon);
            Job<WriteNameplateCoMoOGJob, Jobs.WriteNameplate.ISdkJob>(builder, CoMoOGWimon);
            Job<WriteWHSettingsCoMoOGJob, Jobs.WriteWirelessHartSettings.ISdkJob>(builder, CoMoOGWimon);
            Job<AuthenticateSmartSensorJob, Jobs.Authenticate.ISdkJob>(builder, SmartSensors);
            Job<PowerSavingSmartSensorJob, Jobs.PowerSaving.ISdkJob>(builder, SmartSensors);
            Job<ReadConfigSmartSensorJob, Jobs.ReadConfig.ISdkJob>(builder, SmartSensors);
            Job<ReadFirmwareVersionSmartSensorJob, Jobs.ReadFirmwareVersion.ISdkJob>(builder, SmartSensors);
            Job<ResetSensorDataSmartSensorJob, Jobs.ResetSensorData.ISdkJob>(builder, SmartSensors);
            Job<ShockDetectionSmartSensorJob, Jobs.ShockDetection.ISdkJob>(builder, SmartSensors);
            Job<WriteConfigSmartSensorJob, Jobs.WriteConfig.ISdkJob>(builder, SmartSensors);
            // The keys are listed one by one so that Dfu joins the two SmartSensors keys; a sensor
            // keyed as Dfu still resolves this firmware writer.
            Job<WriteFirmwareSmartSensorJob, Jobs.WriteFirmware.ISdkJob>(builder, SensorTypeKey.SmartSensor, Pump, Dfu);
            Job<WritePasswordSmartSensorJob, Jobs.WritePassword.ISdkJob>(builder, SmartSensors);
            Job<WriteTimeSmartSensorJob, Jobs.WriteTime.ISdkJob>(builder, SmartSensors);
            Job<LoadMeasurementsPumpSensorJob, Jobs.LoadMeasurements.ISdkJob>(builder, Pump);
            // SetSynchronization is split by key: Pump gets the pump class and SmartSensor its
            // own.
            Job<SetSynchronizationPumpSensorJob, Jobs.SetSynchronization.ISdkJob>(builder, Pump);
            Job<SetSynchronizationSmartSensorJob, Jobs.SetSynchronization.ISdkJob>(builder, SensorTypeKey.SmartSensor);
            Job<DisconnectHandHeldJob, Jobs.Disconnect.ISdkJob>(builder, HandHeld);
            Job<ReadNameplateHandHeldJob, Jobs.ReadNameplate.ISdkJob>(builder, HandHeld);
            Job<WriteNameplateHandHeldJob, Jobs.WriteNameplate.ISdkJob>(builder, HandHeld);
            Job<AuthenticateMsrJob, Jobs.Authenticate.ISdkJob>(builder, Msr);
            Job<GetProfileConnectionInfoMsrJob, Jobs.GetProfileConnectionInfo.ISdkJob>(builder, Msr);
            Job<ReadFirmwareVersionMsrJob, Jobs.ReadFirmwareVersion.ISdkJob>(builder, Msr);
            Job<ReadNameplateMsrJob, Jobs.ReadNameplate.ISdkJob>(builder, Msr);
            Job<ReadSensorValuesMsrJob, Jobs.ReadSensorValues.ISdkJob>(builder, Msr);
            Job<WriteNameplateMsrJob, Jobs.WriteNameplate.ISdkJob>(builder, Msr);
            Job<AuthenticateSaltJob, Jobs.Authenticate.ISdkJob>(builder, Salt);
            Job<CheckBootloaderSaltJob, Jobs.CheckBootloaderMode.ISdkJob>(builder, Salt);
            Job<ReadFirmwareVersionSaltJob, Jobs.ReadFirmwareVersion.ISdkJob>(builder, Salt);
            Job<ReadNameplateSaltJob, Jobs.ReadNameplate.ISdkJob>(builder, Salt);
            Job<ReadSelfTestSaltJob, Jobs.SelfTest.ISdkJob>(builder, Salt);
            Job<ReadSensorValuesSaltJob, Jobs.ReadSensorValues.ISdkJob>(builder, Salt);
            Job<WriteFirmwareSaltJob, Jobs.WriteFirmware.ISdkJob>(builder, Salt);
            Job<WriteNameplateSaltJob, Jobs.WriteNameplate.ISdkJob>(builder, Salt);
            Job<WritePasswordSaltJob, Jobs.WritePassword.ISdkJob>(builder, Salt);
            Job<AuthenticateEdwinJob, Jobs.Authenticate.ISdkJob>(builder, Edwins);
            Job<ChangeOperatingModeEdwinJob, Jobs.ChangeOperatingMode.ISdkJob>(builder, Edwins);
            Job<ReadSensorValuesEdwinJob, Jobs.ReadSensorValues.ISdkJob>(builder, Edwins);
            Job<RetrieveRawDataEdwinJob, Jobs.RetrieveRawData.ISdkJob>(builder, Edwins);
            Job<WriteTimeEdwinJob, Jobs.WriteTime.ISdkJob>(builder, Edwins);
            // One EventTranslatorCoMo registration answers to all CoMo keys; with Autofac's
            // default lifetime each resolve creates a new instance.
            Keyed<EventTranslatorCoMo, EventTranslatorBase>(builder, CoMoAll);
            // This type takes the key in its constructor, so each key gets its own lambda
            // registration. The foreach variable is fresh on every iteration, so each lambda keeps
            // its own key. As<ISensorActivation> also adds an unkeyed service, which puts these in
            // an IEnumerable<ISensorActivation> resolve.
            foreach (var key in CoMoAll)
                builder.Register(c => new SensorActivationCoMo(key, c.Resolve<INfcService>())).Keyed<ISensorActivation>(key).As<ISensorActivation>();
            // CoMoUtils is registered only keyed, so it is reachable through a sensor key and not
            // as a plain ISensorUtils.
            foreach (var key in CoMoAll)
                builder.Register(c => new CoMoUtils(key)).Keyed<ISensorUtils>(key);
            Keyed<FirmwareUtilsCoMo, ISensorFirmwareUtils>(builder, CoMoAll);
            // Like activation, Msr commissioning is registered both keyed and unkeyed. The default
            // commissioning registered at the end of Load comes later, so it wins a plain
            // ISensorCommissioning resolve.
            foreach (var key in Msr)
                builder.Register(c => new SensorCommissioningMsr(key)).Keyed<ISensorCommissioning>(key).As<ISensorCommissioning>();
            Keyed<FirmwareUtilsSmartSensor, ISensorFirmwareUtils>(builder, SmartSensors);
            Keyed<SmartSensorPumpUtils, ISensorUtils>(builder, Pump);
            Keyed<SaltUtils, ISensorUtils>(builder, Salt);
            Keyed<HandHeldUtils, ISensorUtils>(builder, HandHeld);
            Keyed<ConnectionImprovementConfigSmartSensor, IConnectionImprovementConfig>(builder, SmartSensors);
            Keyed<EventTranslatorPumpSensor, EventTranslatorBase>(builder, Pump);
            Keyed<EdwinUtils, ISensorUtils>(builder, Edwins);
            Keyed<FirmwareUtilsEdwin, ISensorFirmwareUtils>(builder, Edwins);
            // Edwin activation is keyed for Edwin and Gearing, and the next line also registers it
            // unkeyed. It comes after the CoMo registrations, so it is what a plain
            // ISensorActivation resolve returns.
            Keyed<SensorActivationEdwin, ISensorActivation>(builder, Edwins);
            builder.RegisterType<SensorActivationEdwin>().As<ISensorActivation>();
            Keyed<ConnectionImprovementConfigEdwin, IConnectionImprovementConfig>(builder, Edwins);
            Keyed<EventTranslatorEdwin, EventTranslatorBase>(builder, Edwins);
            // Each Nameplate line registers a builder and a validator for every key; Edwin and
            // Gearing share one validator class but get different builders.
            Nameplate<NameplateModelBuilderCoMoGeneric, NameplateValidatorCoMoGeneric>(builder, CoMoGeneric);
            Nameplate<NameplateModelBuilderCoMoMotor, NameplateValidatorCoMoMotor>(builder, CoMoMotor);
            Nameplate<NameplateModelBuilderCoMoPump, NameplateValidatorCoMoPump>(builder, CoMoPump);
            Nameplate<NameplateModelBuilderPumpSensor, NameplateValidatorPumpSensor>(builder, Pump);
            // Of the MachSenseR keys only the pump key gets this pair; each other MachSenseR key
            // gets its own pair below.
            Nameplate<NameplateModelBuilderMsrPump, NameplateValidatorMsrPump>(builder, MachSenseRPump);
            Nameplate<NameplateModelBuilderSmartSensor, NameplateValidatorSmartSensor>(builder, SensorTypeKey.SmartSensor);
            Nameplate<NameplateModelBuilderBearing, NameplateValidatorEdwin>(builder, Edwin);
            Nameplate<NameplateModelBuilderGearing, NameplateValidatorEdwin>(builder, Gearing);
            Nameplate<NameplateModelBuilderMsrMotor, NameplateValidatorMsrMotor>(builder, MachSenseRMotor);
            Nameplate<NameplateModelBuilderMsrFan, NameplateValidatorMsrFan>(builder, MachSenseRFan);
            Nameplate<NameplateModelBuilderMsrBearing, NameplateValidatorMsrBearing>(builder, MachSenseRBearing);
            Nameplate<NameplateModelBuilderMsrGearbox, NameplateValidatorMsrGearbox>(builder, MachSenseRGearbox);
            // Both SALT keys share the Salt builder and validator, and each is constructed with
            // its own key.
            Nameplate<NameplateModelBuilderSalt, NameplateValidatorSalt>(builder, Salt);
            // Unkeyed fallback commissioning, built on a key with no sensor type and an unknown
            // asset type. It is registered last, so it is the default ISensorCommissioning.
            builder.Register(c => new SensorCommissioningDefault(New(SensorType.None, AssetTypeId.Unknown))).As<ISensorCommissioning>();
        }

        /// <summary>
        /// Registers every concrete class in this module's assembly whose namespace begins with the
        /// use-case namespace, sub-namespaces such as UseCases.Sdk included, and whose name ends in
        /// UseCase in any letter case. A generic base such as SdkBaseUseCase has a runtime name
        /// that ends in a backtick and its arity, so it is skipped even without the abstract check.
        /// Each resolve returns a new instance, so one caller's use case is never shared with
        /// another.
        /// </summary>
        private void RegisterUseCases(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly)
                .Where(t => t.Namespace != null && t.Namespace.StartsWith("DRAVEVIO.SmartSensor.Logic.Domain.UseCases") && t.Name.EndsWith("UseCase", StringComparison.OrdinalIgnoreCase) && !t.IsAbstract)
                .AsSelf()
                .InstancePerDependency();
        }

        /// <summary>
        /// All concrete ISyncTask classes in this assembly are registered as ISyncTask, so a
        /// consumer of IEnumerable&lt;ISyncTask&gt; gets all of them. The queue and the engine are
        /// single instances, so all of their consumers share one ChangeLogQueue.
        /// </summary>
        private void RegisterSync(ContainerBuilder builder)
        {
            builder.RegisterAssemblyTypes(ThisAssembly).AssignableTo<ISyncTask>().Where(t => !t.IsAbstract).As<ISyncTask>();
            builder.RegisterType<ChangeLogQueue>().AsSelf().SingleInstance();
            builder.RegisterType<SyncEngine>().AsImplementedInterfaces().SingleInstance();
        }

        private void RegisterServices(ContainerBuilder builder)
        {
            // Repositories are the concrete classes in exactly AssetRepository's namespace,
            // sub-namespaces not matched, whose names end in Repository; each is one shared
            // instance.
            builder.RegisterAssemblyTypes(typeof(AssetRepository).Assembly)
                .Where(t => t.Namespace == typeof(AssetRepository).Namespace && t.Name.EndsWith("Repository") && !t.IsAbstract)
                .AsSelf()
                .SingleInstance();
            // Every type in the mapper assembly whose name starts with FeatureFactory, registered
            // as itself, with a new instance per resolve.
            builder.RegisterAssemblyTypes(typeof(Common.SDKUtils.Mappers.FeatureFactory.Base.FeatureFactoryBase).Assembly)
                .Where(t => t.Name.StartsWith("FeatureFactory")).AsSelf();
            // Open generic: each closed MemoryStorage<T> is created once, so all consumers asking
            // for the same T share one store, while different T get different stores.
            builder.RegisterGeneric(typeof(Common.Utils.Basic.MemoryStorage<>)).SingleInstance();
            builder.RegisterType<MeasurementUnitUtils>().AsSelf().SingleInstance();
            builder.RegisterType<Common.SDKUtils.Mappers.Nameplate.NameplateMapperSalt>().AsSelf();
            // The lambda reads the static ConnectionManager on every resolve, so consumers get
            // whatever object that property holds at resolve time.
            builder.Register(c => Connectivity.SDK.Core.ConnectivityCoreSdk.ConnectionManager).As<Connectivity.SDK.Core.Connection.IConnectionManager>();
        }

        /// <summary>
        /// Named form of Keyed for SDK jobs; it behaves exactly like Keyed.
        /// </summary>
        private static void Job<TJob, TContract>(ContainerBuilder builder, params SensorTypeKey[] keys)
        {
            Keyed<TJob, TContract>(builder, keys);
        }
        /// <summary>
        /// Unlike Keyed, this makes a separate registration for each key, because the builder
        /// receives the whole key and the validator only its SensorType as constructor arguments.
        /// One shared registration could not give each key its own value.
        /// </summary>
        private static void Nameplate<TBuilder, TValidator>(ContainerBuilder builder, params SensorTypeKey[] keys)
        {
            foreach (var key in keys)
            {
                builder.RegisterType<TBuilder>().WithParameter(TypedParameter.From(key)).Keyed<INameplateModelBuilder>(key);
                builder.RegisterType<TValidator>().WithParameter(TypedParameter.From(key.SensorType)).Keyed<INameplateValidator>(key);
            }
        }
        /// <summary>
        /// One registration serves every listed key, and the class is built without knowing which
        /// key was used. Because a keyed service is given, the class is not also registered as
        /// itself or unkeyed. With an empty key list, Autofac falls back to registering the class
        /// as itself.
        /// </summary>
        private static void Keyed<TType, TService>(ContainerBuilder builder, params SensorTypeKey[] keys)
        {
            var registration = builder.RegisterType<TType>();
            foreach (var key in keys)
                registration.Keyed<TService>(key);
        }
    }
}
