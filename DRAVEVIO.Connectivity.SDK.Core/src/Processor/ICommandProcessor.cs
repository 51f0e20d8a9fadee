using System.Threading;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// How a command runs its processor, whatever the processor's transporter and error type.
    /// </summary>
    public interface ICommandProcessor<TInput, TOutput, in TListener>
    {
        void RegisterListener(TListener listener);

        Task<TOutput> ExecuteCommandAsync(TInput input, bool throwOnError, CancellationToken cancellationToken);
    }
}
