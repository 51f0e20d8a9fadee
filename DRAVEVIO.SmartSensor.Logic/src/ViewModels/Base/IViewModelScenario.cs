/*
 * A view model component identified by a Key, such as a scenario enum value.
 */
namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public interface IViewModelScenario<TKey> : IViewModelComponent
    {
        TKey Key { get; }
    }
}
