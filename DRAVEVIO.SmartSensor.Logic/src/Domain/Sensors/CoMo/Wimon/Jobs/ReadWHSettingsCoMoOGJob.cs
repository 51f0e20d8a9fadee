/*
 * Reads a sensor's WirelessHART settings and hands the mapped settings model to the caller's
 * callback. ExecuteJobAsync runs the base-class steps in order: begin the session for the device,
 * authenticate, read the settings, then map them; a failed step returns early. The mapped model is
 * kept in a field because the end is reported later through the OnEnd override, which passes that
 * field to OnJobEnd.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.WirelessHart;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using System.Threading.Tasks;
using ReadWirelessHartSettings = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadWirelessHartSettings;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Wimon.Jobs
{
    /// <summary>
    /// Reads the WirelessHART settings and maps them to the settings model.
    /// </summary>
    public class ReadWHSettingsCoMoOGJob :
        SdkJobCoMoOGBase<ReadWirelessHartSettings.Parameter, ReadWirelessHartSettings.ICallback>,
        ReadWirelessHartSettings.ISdkJob
    {
        private readonly WHSettingsMapperCoMoOG _wHSettingsMapper;
        /// <summary>
        /// Holds the mapped settings from ExecuteJobAsync until OnEnd; it stays null whenever the
        /// run stopped before mapping.
        /// </summary>
        private WirelessHartSensorFeatures _result;

        public ReadWHSettingsCoMoOGJob(ILocalization localization, IPopupManager popup,
                                       WHSettingsMapperCoMoOG wHSettingsMapper)
            : base(localization, popup)
        {
            _wHSettingsMapper = wHSettingsMapper;
        }

        protected override async Task ExecuteJobAsync(ReadWirelessHartSettings.Parameter parameter, ReadWirelessHartSettings.ICallback callback = null)
        {
            // Cleared first so a failed run reports null, not the previous result.
            _result = null;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            // A null read counts as failure and stops the job before anything is mapped.
            var sensorWHSettings = await ReadWirelessHartSettingsAsync();
            if (sensorWHSettings == null)
            {
                return;
            }

            // The false flag picks the settings-model form of the mapping, while the sensor values
            // job passes true for its feature-list form.
            _result = _wHSettingsMapper.Map(sensorWHSettings, false);

            // A null mapping skips EndAsync(true), so the run does not end as a success.
            if (_result != null)
                await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
