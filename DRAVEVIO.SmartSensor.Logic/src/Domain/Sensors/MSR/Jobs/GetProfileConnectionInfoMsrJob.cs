/*
 * Runs a job against an MSR sensor that opens a session for the parameter's device, authenticates,
 * fetches connection info for the requested profile ids, and turns it into channel mappings and a
 * channel configuration feature request. Each step runs only when the one before it returned true
 * or a non-null response, and EndAsync is called only after all of them succeed. Mapped channel
 * details and the feature request are both stored on _result, which OnEnd hands to the callback.
 * If begin or authentication fails, _result is not replaced, so OnEnd passes null on a first run
 * or the Result left from this instance's previous run.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.FeatureFactory;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.GetProfileConnectionInfo;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.SdkJobBase<
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.GetProfileConnectionInfo.Parameter,
    DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.GetProfileConnectionInfo.ICallback>.DispatchEndEvent;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Jobs
{
    public class GetProfileConnectionInfoMsrJob : SdkJobMsrBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Used only to build the channel configuration feature from the mapped channel details.
        /// </summary>
        private readonly FeatureFactoryMSR _featureFactory;
        /// <summary>
        /// Assigned a new instance only after authentication succeeds, and read by OnEnd.
        /// </summary>
        private Result _result;

        public GetProfileConnectionInfoMsrJob(ILocalization localization, IPopupManager popup, IConnectivityManager connectivity, FeatureFactoryMSR featureFactory)
            : base(localization, popup, connectivity)
        {
            _featureFactory = featureFactory;
        }

        /// <summary>
        /// The callback argument is not stored here; OnEnd reports through the base Callback
        /// property instead.
        /// </summary>
        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            var isBeginSuccess = await BeginAsync(parameter.SensorInfo.DeviceID);

            if (isBeginSuccess)
            {
                var isAuthenticateSuccess = await AuthenticateAsync();

                if (isAuthenticateSuccess)
                {
                    // A fresh Result per run keeps channel data from an earlier run from leaking
                    // into this one.
                    _result = new Result();

                    var profileIds = parameter.ProfileIds;
                    // A null response leaves ChannelDetails and FeatureRequest unset on the fresh
                    // Result.
                    var channelDetails = await GetProfileConnectionInfoAsync(profileIds);

                    // A null response skips EndAsync, so OnEnd can report a Result with no channel
                    // details.
                    if (channelDetails != null)
                    {
                        // Mapped once so that the stored ChannelDetails and the feature request
                        // are built from the same object.
                        var mappedChannelDetails = MapProfileConnectionInfo(channelDetails);
                        _result.ChannelDetails = mappedChannelDetails;
                        _result.FeatureRequest = BuildFeatureRequest(mappedChannelDetails);

                        await EndAsync(true, dispatchEndEvent: Default);
                    }
                }
            }
        }

        /// <summary>
        /// This override does not call the base OnEnd, unlike the authenticate job.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Nothing is reported when Callback is null.
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        /// <summary>
        /// Null channel mappings give null ChannelMappings, but a null response would throw on
        /// HasResponse.
        /// </summary>
        private ProfileConnectionInfo MapProfileConnectionInfo(MSRProfileConnectionInfoResponse channelConfig)
        {
            // Each SDK channel mapping is copied field by field into a new ChannelMapping, so a
            // response with two mappings gives a list of two, while HasResponse and ProfileIds are
            // copied as they are.
            return new ProfileConnectionInfo
            {
                ChannelMappings = channelConfig?.ChannelMappings?
                                    .Select(p => new ChannelMapping()
                                    {
                                        ChannelId = p.ChannelId,
                                        SensorName = p.SensorName,
                                        SensorPosition = p.SensorPosition
                                    })
                                    .ToList(),
                HasResponse = channelConfig.HasResponse,
                ProfileIds = channelConfig.ProfileIds
            };
        }

        private SensorFeatureRequest BuildFeatureRequest(ProfileConnectionInfo channelDetails)
        {
            // Only the channel details feed the feature; the first argument is passed as null.
            return _featureFactory.BuildChannelConfigurationFeature(null, channelDetails);
        }
    }
}
