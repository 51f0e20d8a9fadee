/*
 * Declares the async entry points a use case can expose: a parameter only, a parameter with an
 * optional callback, or input and callback returning a result. Every form can be stopped through
 * IUseCaseBase.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Core
{
    public interface IUseCase<TParameter> : IUseCaseBase
    {
        Task ExecuteAsync(TParameter parameter);
    }

    public interface IUseCase<TParameter, TCallback> : IUseCaseBase
    {
        Task ExecuteAsync(TParameter parameter, TCallback callback = default);
    }

    public interface IUseCase<TInput, TOutput, TCallback> : IUseCaseBase
    {
        Task<TOutput> ExecuteAsync(TInput input = default, TCallback callback = default);
    }
}
