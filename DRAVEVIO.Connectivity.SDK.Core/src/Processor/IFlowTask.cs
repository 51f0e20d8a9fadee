using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// One step of a ProcessorFlow; throws when the step fails.
    /// </summary>
    public interface IFlowTask
    {
        string Key { get; }

        Task InvokeAsync();
    }
}
