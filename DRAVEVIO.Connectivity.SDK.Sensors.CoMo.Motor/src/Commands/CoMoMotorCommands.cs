/*
 * Singleton set of commands for the CoMo Motor device. Each property passes a processor type to
 * New and casts the result to a command with matching listener, input and output types. Because
 * these are expression-bodied properties, every access creates a fresh command. The private
 * constructor and the static Instance field leave one shared set, and ReadRawData is overridden so
 * the base entry point uses the motor's raw-data processor.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands
{
    /// <summary>
    /// Command set of the CoMo Motor device: the common CoMo commands plus the motor ones.
    /// </summary>
    public class CoMoMotorCommands : CoMoCommands
    {
        public CoMoMotorCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse> ReadMeasurements => (CoMoMotorCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse>)New(typeof(ReadMeasurementsProcessor));

        public CoMoMotorCommand<IReadNameplateListener, object, CoMoMotorNameplate> ReadNameplate => (CoMoMotorCommand<IReadNameplateListener, object, CoMoMotorNameplate>)New(typeof(ReadNameplateProcessor));

        public CoMoMotorCommand<IWriteNameplateListener, CoMoMotorNameplate, bool> WriteNameplate => (CoMoMotorCommand<IWriteNameplateListener, CoMoMotorNameplate, bool>)New(typeof(WriteNameplateProcessor));

        /// <summary>
        /// Takes the timestamp request and returns every decoded motor trend record that the sensor
        /// sends back.
        /// </summary>
        public CoMoMotorCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoMotorTrendData>> ReadTrend => (CoMoMotorCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoMotorTrendData>>)New(typeof(ReadTrendProcessor));

        public CoMoMotorCommand<IReadTrendOnDemandListener, object, CoMoMotorTrendData> ReadTrendOnDemand => (CoMoMotorCommand<IReadTrendOnDemandListener, object, CoMoMotorTrendData>)New(typeof(ReadTrendOnDemandProcessor));

        /// <summary>
        /// Typed as a base CoMoCommand rather than a motor command, with the extended tag config as
        /// its output.
        /// </summary>
        public CoMoCommand<IReadConfigListener<CoMoExtendedTagConfig>, object, CoMoExtendedTagConfig> ReadConfig => (CoMoCommand<IReadConfigListener<CoMoExtendedTagConfig>, object, CoMoExtendedTagConfig>)New(typeof(ReadConfigProcessor));

        public CoMoCommand<IWriteConfigListener, CoMoExtendedTagConfig, bool> WriteConfig => (CoMoCommand<IWriteConfigListener, CoMoExtendedTagConfig, bool>)New(typeof(WriteConfigProcessor));

        /// <summary>
        /// Callers that go through the base CoMoCommands type also get the motor
        /// ReadRawDataProcessor.
        /// </summary>
        public override CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData> ReadRawData => (CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData>)New(typeof(ReadRawDataProcessor));

        private CoMoMotorCommands() { }

        /// <summary>
        /// The new modifier hides the base Instance: code that reads Instance through CoMoCommands
        /// still gets the base set.
        /// </summary>
        public static new readonly CoMoMotorCommands Instance = new CoMoMotorCommands();
    }
}
