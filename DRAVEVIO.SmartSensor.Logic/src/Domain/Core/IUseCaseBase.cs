/*
 * Gives every use case a Stop method, whatever its parameters.
 */
namespace DRAVEVIO.SmartSensor.Logic.Domain.Core
{
    public interface IUseCaseBase
    {
        void Stop();
    }
}
