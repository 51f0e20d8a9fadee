/*
 * Defines the generic shape every job contract extends: run with a parameter and an optional
 * callback, cancel, and look up a device by ID.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs
{
    public interface ISdkJob<TParameter, TCallback>
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        Task ExecuteAsync(TParameter parameter, TCallback callback = default);

        Task CancelAsync();

        Device GetDevice(string deviceId);
    }
}
