/*
 * Exposes device-specific read and write operations as typed command objects through one shared
 * instance. Each property getter passes a processor type to the inherited New and casts the result
 * to a command typed by listener, input and output. The getters keep no state of their own and
 * call New again on every access.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Commands
{
	/// <summary>
	/// CoMo OG specific commands
	/// </summary>
	public class CoMoOGCommands : CoMoCommands
	{
        // Singleton.
        private CoMoOGCommands() { }
        /// <summary>
        /// Singleton.
        /// </summary>
        public static readonly CoMoOGCommands Instance = new CoMoOGCommands();

        #region Read WirelessHART settings

        /// <summary>
        /// Read wireless hart settings command
        /// </summary>
        public CoMoOGCommand<IReadWHSettingsListener, object, CoMoOGWirelessHartSettings> ReadWirelessHartSettings
        {
            // The cast is checked at run time, so if New returns an object that is not this exact
            // generic command type, the getter throws InvalidCastException.
            get { return (CoMoOGCommand<IReadWHSettingsListener, object, CoMoOGWirelessHartSettings>)New(typeof(ReadWHSettingsProcessor)); }
        }

        #endregion

        #region Write WirelessHART settings

        /// <summary>
        /// Write wireless hart settings command
        /// </summary>
        public CoMoOGCommand<IWriteWHSettingsListener, CoMoOGWirelessHartSettings, bool> WriteWirelessHartSettings
        {
            get { return (CoMoOGCommand<IWriteWHSettingsListener, CoMoOGWirelessHartSettings, bool>)New(typeof(WriteWHSettingsProcessor)); }
        }

        #endregion

        #region Read MO schedule

        /// <summary>
        /// Read MO schedule command
        /// </summary>
        public CoMoOGCommand<IReadMOScheduleListener, byte, CoMoOGMOSchedule> ReadMOSchedule
        {
            // Getters differ only in the processor type and generic arguments, so each processor
            // must be paired with the listener, input and output types it works with.
            get { return (CoMoOGCommand<IReadMOScheduleListener, byte, CoMoOGMOSchedule>)New(typeof(ReadMOScheduleProcessor)); }
        }

        #endregion

        #region Write MO schedule

        /// <summary>
        /// Write MO schedule command
        /// </summary>
        public CoMoOGCommand<IWriteMOScheduleListener, CoMoOGMOSchedule, bool> WriteMOSchedule
        {
            get { return (CoMoOGCommand<IWriteMOScheduleListener, CoMoOGMOSchedule, bool>)New(typeof(WriteMOScheduleProcessor)); }
        }

        #endregion

        #region Read config override
        /// <summary>
        /// Read config command
        /// </summary>
        public new CoMoCommand<IReadConfigListener<CoMoExtendedTagConfig>, object, CoMoExtendedTagConfig> ReadConfig 
        { 
            // The new modifier hides the base ReadConfig instead of overriding it. Callers holding
            // this object through a CoMoCommands reference get the base property, while only calls
            // through a CoMoOGCommands reference reach this CoMoExtendedTagConfig version.
            get {return (CoMoCommand<IReadConfigListener<CoMoExtendedTagConfig>, object, CoMoExtendedTagConfig>)New(typeof(ReadConfigProcessor)); }
        }
        #endregion

        #region Write config override
        /// <summary>
        /// Write config command
        /// </summary>
        public new CoMoCommand<IWriteConfigListener, CoMoExtendedTagConfig, bool> WriteConfig
        {
            // As with ReadConfig, the static type of the reference decides which WriteConfig runs.
            get { return (CoMoCommand<IWriteConfigListener, CoMoExtendedTagConfig, bool>)New(typeof(WriteConfigProcessor)); }
        }
        #endregion

    }
}
