/*
 * Writes wireless HART settings to a CoMo OG sensor. After the session is opened and
 * authenticated, the parameter's WHSensorFeatures are mapped to SDK settings and sent. EndAsync
 * runs only when the write returns true, and OnEnd then reports success and message to the
 * callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteWirelessHartSettings;


namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    public class WriteWHSettingsCoMoOGJob : SdkJobCoMoOGBase<Parameter, ICallback>, ISdkJob
    {
        private readonly WHSettingsMapperCoMoOG _wHSettingsMapper;

        public WriteWHSettingsCoMoOGJob(
            ILocalization localization,
            IPopupManager popup,
            WHSettingsMapperCoMoOG wHSettingsMapper
        )
            : base(localization, popup)
        {
            _wHSettingsMapper = wHSettingsMapper;
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
                return;
            if (!await AuthenticateAsync())
                return;

            // Converts the app's feature model into the CoMoOGWirelessHartSettings object that
            // WriteWirelessHartSettingsAsync sends as custom data.
            CoMoOGWirelessHartSettings sensorWHSettings = _wHSettingsMapper.Map(parameter.WHSensorFeatures);

            // A false result returns without calling EndAsync here.
            if (await WriteWirelessHartSettingsAsync(sensorWHSettings))
                await EndAsync(true);
        }

        /// <summary>
        /// Uses the two-argument OnJobEnd, so no settings are passed back to the callback.
        /// </summary>
        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message) =>
            Callback?.OnJobEnd(isSuccessful, message);
    }
}
