using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Processors;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Commands
{
    /// <summary>
    /// Command Set for the CoMo Generic device
    /// </summary>
    public class CoMoGenericCommands : CoMoCommands
    {
        /// <summary>
        /// Reads the generic measurements including aggregation type and ODR.
        /// </summary>
        public CoMoGenericCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoGenericMeasurementsResponse> ReadMeasurements => (CoMoGenericCommand<IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoGenericMeasurementsResponse>)New(typeof(ReadMeasurementsProcessor));

        /// <summary>
        /// Reads the generic nameplate.
        /// </summary>
        public CoMoGenericCommand<IReadNameplateListener, object, CoMoGenericNameplate> ReadNameplate => (CoMoGenericCommand<IReadNameplateListener, object, CoMoGenericNameplate>)New(typeof(ReadNameplateProcessor));

        /// <summary>
        /// Read trend data.
        /// </summary>
        public CoMoGenericCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoGenericTrendData>> ReadTrend => (CoMoGenericCommand<IReadTrendListener, CoMoReadTrendRequest, List<CoMoGenericTrendData>>)New(typeof(ReadTrendProcessor));

        /// <summary>
        /// Writes a new generic nameplate.
        /// </summary>
        public CoMoGenericCommand<IWriteNameplateListener, CoMoGenericNameplate, bool> WriteNameplate => (CoMoGenericCommand<IWriteNameplateListener, CoMoGenericNameplate, bool>)New(typeof(WriteNameplateProcessor));

        /// <summary>
        /// Reads the trend data on demand.
        /// </summary>
        public CoMoGenericCommand<IReadTrendOnDemandListener, string, CoMoGenericTrendData> ReadTrendOnDemand => (CoMoGenericCommand<IReadTrendOnDemandListener, string, CoMoGenericTrendData>)New(typeof(ReadTrendOnDemandProcessor));

        /// <summary>
        /// Provides a new generic CoMoCommand for reading the config
        /// </summary>
        public new CoMoCommand<IReadConfigListener<CoMoTagConfig>, object, CoMoTagConfig> ReadConfig => (CoMoCommand<IReadConfigListener<CoMoTagConfig>, object, CoMoTagConfig>)New(typeof(ReadConfigProcessor));

        /// <summary>
        /// Provides a new generic CoMoCommand for writing the config
        /// </summary>
        public new CoMoCommand<IWriteConfigListener, CoMoTagConfig, bool> WriteConfig => (CoMoCommand<IWriteConfigListener, CoMoTagConfig, bool>)New(typeof(WriteConfigProcessor));

        /// <summary>
        /// Provides a new generic CoMoCommand for reading raw data
        /// </summary>
        public override CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData> ReadRawData => (CoMoCommand<IReadRawDataListener, CoMoRawDataRequest, CoMoRawData>)New(typeof(ReadRawDataProcessor));

        /// <summary>
        /// Private so that outside code cannot create further instances and must use the shared
        /// Instance below.
        /// </summary>
        private CoMoGenericCommands() { }

        /// <summary>
        /// Singleton for CoMoGenericCommands parameter.
        /// </summary>
        public static readonly CoMoGenericCommands Instance = new CoMoGenericCommands();
    }
}
