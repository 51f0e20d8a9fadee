/*
 * Singleton command set for the Pump device. Each property getter calls New with a processor type
 * and casts the result to a command typed with that processor's listener, input and output, so the
 * choice of processor and the types callers see are fixed together in one place. The private
 * constructor and the static Instance, which hides the base Instance, make this the only Pump
 * command set.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands
{
    /// <summary>
    /// Command set of the CoMo Pump device: the common CoMo commands plus the pump ones.
    /// </summary>
    public class CoMoPumpCommands : CoMoCommands
    {
        /// <summary>
        /// The property is expression-bodied, so New runs on every access rather than once.
        /// </summary>
        public CoMoPumpCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoPumpMeasurementsResponse> ReadMeasurements => (CoMoPumpCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoPumpMeasurementsResponse>)New(typeof(ReadMeasurementsProcessor));

        public CoMoPumpCommand<IReadNameplateListener, CoMoPumpNameplateReadRequest, CoMoPumpNameplate> ReadNameplate => (CoMoPumpCommand<IReadNameplateListener, CoMoPumpNameplateReadRequest, CoMoPumpNameplate>)New(typeof(ReadNameplateProcessor));

        public CoMoPumpCommand<IWriteNameplateListener, CoMoPumpNameplateWriteRequest, bool> WriteNameplate => (CoMoPumpCommand<IWriteNameplateListener, CoMoPumpNameplateWriteRequest, bool>)New(typeof(WriteNameplateProcessor));

        public CoMoPumpCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoPumpTrendData>> ReadTrend => (CoMoPumpCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoPumpTrendData>>)New(typeof(ReadTrendProcessor));

        public CoMoPumpCommand<IReadTrendOnDemandListener, object, CoMoPumpTrendData> ReadTrendOnDemand => (CoMoPumpCommand<IReadTrendOnDemandListener, object, CoMoPumpTrendData>)New(typeof(ReadTrendOnDemandProcessor));

        /// <summary>
        /// The config commands use the generic CoMoCommand with the extended tag configuration
        /// type, not the Pump command type.
        /// </summary>
        public CoMoCommand<IReadConfigListener<CoMoExtendedTagConfig>, object, CoMoExtendedTagConfig> ReadConfig => (CoMoCommand<IReadConfigListener<CoMoExtendedTagConfig>, object, CoMoExtendedTagConfig>)New(typeof(ReadConfigProcessor));

        public CoMoCommand<IWriteConfigListener, CoMoExtendedTagConfig, bool> WriteConfig => (CoMoCommand<IWriteConfigListener, CoMoExtendedTagConfig, bool>)New(typeof(WriteConfigProcessor));

        /// <summary>
        /// This is the only override: it replaces the base raw data command with one bound to
        /// ReadRawDataProcessor.
        /// </summary>
        public override CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData> ReadRawData => (CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData>)New(typeof(ReadRawDataProcessor));

        private CoMoPumpCommands() { }

        public static new readonly CoMoPumpCommands Instance = new CoMoPumpCommands();
    }
}
