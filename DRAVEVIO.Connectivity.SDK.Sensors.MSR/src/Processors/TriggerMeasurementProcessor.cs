/*
 * Starts a measurement on the device without waiting for it: the REST call runs in the background
 * and the processor reports true at once.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.RestApi;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services;

namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Processors
{
    internal class TriggerMeasurementProcessor : MSRProcessor<object, bool, ITriggerMeasurementListener>
    {
        private readonly IMeasurementService _measurementService;

        public TriggerMeasurementProcessor(RestApiTransporter transporter) : base(transporter)
        {
            _measurementService = Transporter.BuildRestService<IMeasurementService>();
        }

        protected override Task<bool> ExecuteAsync(object _)
        {
            // The task is not awaited, and any exception from the call is swallowed, so true means
            // only that the request was started, not that the device accepted it.
            _ = Task.Run(async () =>
            {
                try
                {
                    await _measurementService.TriggerMeasurementAsync();
                }
                catch
                {
                }
            });
            
            return Task.FromResult(true);
        }
    }
}
