/*
 * Exposes the MSR unit's commands from a shared Instance. Each property calls New with its
 * processor type on every read and casts the result to an MSRCommand whose generic arguments fix
 * the listener, input and output types. IsConnectionRequired returns false for the whole set.
 */
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Commands
{
    /// <summary>
    /// The commands of an MSR unit, over its REST API.
    /// </summary>
    public class MSRCommands : CommandsBase
    {
        /// <summary>
        /// Shared command set; any other instance can only come from a subclass.
        /// </summary>
        public static readonly MSRCommands Instance = new MSRCommands();

        /// <summary>
        /// Protected rather than private, unlike HandHeldCommands, so a subclass may add commands
        /// or overrides.
        /// </summary>
        protected MSRCommands()
        {
        }

        /// <summary>
        /// Opens a session; later commands send its key.
        /// </summary>
        public MSRCommand<IAuthenticateListener, object, bool> Authenticate =>
            (MSRCommand<IAuthenticateListener, object, bool>)New(typeof(AuthenticateProcessor));

        public MSRCommand<IGetDeviceInfoListener, object, MSRDeviceInfoResponse> GetDeviceInfo =>
            (MSRCommand<IGetDeviceInfoListener, object, MSRDeviceInfoResponse>)New(typeof(GetDeviceInfoProcessor));

        /// <summary>
        /// The firmware comes back as a plain string.
        /// </summary>
        public MSRCommand<IReadFirmwareListener, object, string> ReadFirmware =>
            (MSRCommand<IReadFirmwareListener, object, string>)New(typeof(ReadFirmwareProcessor));

        /// <summary>
        /// AddNewAssetProcessor passes the request unchanged to IAssetService.AddAssetAsync and
        /// returns its response.
        /// </summary>
        public MSRCommand<IAddNewAssetListener, MSRAssetRequest, MSRAssetResponse> AddNewAsset =>
            (MSRCommand<IAddNewAssetListener, MSRAssetRequest, MSRAssetResponse>)New(typeof(AddNewAssetProcessor));

        /// <summary>
        /// Takes a bare int and reports only a bool.
        /// </summary>
        public MSRCommand<IDeleteAssetListener, int, bool> DeleteAsset =>
            (MSRCommand<IDeleteAssetListener, int, bool>)New(typeof(DeleteAssetProcessor));

        /// <summary>
        /// The format follows the firmware: generic from 3.0.0 on, motor before.
        /// </summary>
        public MSRCommand<IReadNameplateListener, MSRReadNameplateRequest, IMSRNameplateRequest> ReadNameplate =>
            (MSRCommand<IReadNameplateListener, MSRReadNameplateRequest, IMSRNameplateRequest>)New(typeof(ReadNameplateProcessor));

        /// <summary>
        /// The format follows the firmware: generic from 3.0.0 on, motor before.
        /// </summary>
        public MSRCommand<IWriteNameplateListener, MSRWriteNameplateRequest, bool> WriteNameplate =>
            (MSRCommand<IWriteNameplateListener, MSRWriteNameplateRequest, bool>)New(typeof(WriteNameplateProcessor));

        public MSRCommand<ISetPlatformEnvironmentListener, MSRPlatformEnvironmentRequest, bool> SetPlatformEnvironment =>
            (MSRCommand<ISetPlatformEnvironmentListener, MSRPlatformEnvironmentRequest, bool>)New(typeof(SetPlatformEnvironmentProcessor));

        /// <summary>
        /// The request's LAN and GPRS parts both start as empty objects, so only the chosen part
        /// needs filling.
        /// </summary>
        public MSRCommand<ISetNetworkConfigurationListener, MSRNetworkConfigurationRequest, bool> SetNetworkConfiguration =>
            (MSRCommand<ISetNetworkConfigurationListener, MSRNetworkConfigurationRequest, bool>)New(typeof(SetNetworkConfigurationProcessor));

        /// <summary>
        /// Takes a list of ints and returns a single MSRProfileConnectionInfoResponse, not one per
        /// entry.
        /// </summary>
        public MSRCommand<IGetProfileConnectionInfoListener, List<int>, MSRProfileConnectionInfoResponse> GetProfileConnectionInfo =>
            (MSRCommand<IGetProfileConnectionInfoListener, List<int>, MSRProfileConnectionInfoResponse>)New(typeof(GetProfileConnectionInfoProcessor));

        /// <summary>
        /// No request model; the result is an MSRMeasurementIntervalResponse.
        /// </summary>
        public MSRCommand<IReadMeasurementIntervalListener, object, MSRMeasurementIntervalResponse> ReadMeasurementInterval =>
            (MSRCommand<IReadMeasurementIntervalListener, object, MSRMeasurementIntervalResponse>)New(typeof(ReadMeasurementIntervalProcessor));

        /// <summary>
        /// Returns at once; the unit measures on its own.
        /// </summary>
        public MSRCommand<ITriggerMeasurementListener, object, bool> TriggerMeasurement =>
            (MSRCommand<ITriggerMeasurementListener, object, bool>)New(typeof(TriggerMeasurementProcessor));

        /// <summary>
        /// No request model; the result is only a bool.
        /// </summary>
        public MSRCommand<IUpdateFirmwareListener, object, bool> UpdateFirmware =>
            (MSRCommand<IUpdateFirmwareListener, object, bool>)New(typeof(UpdateFirmwareProcessor));

        /// <summary>
        /// REST needs no connection to be opened first.
        /// </summary>
        protected override bool IsConnectionRequired() => false;
    }
}
