/*
 * Asks the device to update its firmware, using a longer timeout, and judges success from the
 * reply text. A body containing "updated" or "update failed" counts as success, as does an HTTP
 * 402 whose content holds either phrase; anything else calls ThrowErrorEvents with a new MSRError.
 * If ThrowErrorEvents returns instead of throwing, the method still returns true.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;
using Refit;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class UpdateFirmwareProcessor : MSRProcessor<object, bool, IUpdateFirmwareListener>
    {
        /// <summary>
        /// Passed to the base constructor in place of the default 30 seconds.
        /// </summary>
        private const int UpdateFirmwareApiTimeout = 180; // seconds
        
        private readonly IDeviceService _deviceService;

        public UpdateFirmwareProcessor(RestApiTransporter transporter) : base(transporter, UpdateFirmwareApiTimeout)
        {
            _deviceService = Transporter.BuildRestService<IDeviceService>();
        }

        protected override async Task<bool> ExecuteAsync(object _)
        {
            try
            {
                var result = await _deviceService.UpdateFirmwareAsync();

                if (!IsResponseSuccessful(result))
                    ThrowErrorEvents(new MSRError());
            }
            catch (Exception ex)
            {
                // A 402 HTTP status response with a success message in Content
                // still counts as a successful update.

                if (ex is ApiException apiEx
                    && apiEx.StatusCode == HttpStatusCode.PaymentRequired
                    && IsResponseSuccessful(apiEx.Content))
                {
                    return true;
                }

                ThrowErrorEvents(new MSRError());
            }

            return true;
        }

        private bool IsResponseSuccessful(string response)
        {
            // Either phrase passes; for example, a body reading "update failed" returns true,
            // while null or empty text always returns false.
            return !string.IsNullOrEmpty(response)
                   && (response.Contains("updated") || response.Contains("update failed"));
        }
    }
}
