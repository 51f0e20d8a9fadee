/*
 * Reads the firmware version of an MSR device by fetching the full device info over REST and
 * taking one field from it; the input is ignored.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class ReadFirmwareProcessor : MSRProcessor<object, string, IReadFirmwareListener>
    {
        private readonly IDeviceService _service;

        public ReadFirmwareProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _service = Transporter.BuildRestService<IDeviceService>();
        }

        /// <summary>
        /// The version comes with the device info; a unit that tells none is an error.
        /// </summary>
        protected override async Task<string> ExecuteAsync(object _)
        {
            // The null-conditional covers a null info response, so a missing response and a
            // missing or empty version both end in the MSRError branch below.
            var firmware = (await _service.GetDeviceInfoAsync())?.FirmwareVersion;
            if (string.IsNullOrEmpty(firmware))
                ThrowErrorEvents(new MSRError());
            return firmware;
        }
    }
}
