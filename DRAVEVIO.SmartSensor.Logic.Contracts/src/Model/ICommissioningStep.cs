/*
 * Describes one commissioning step: its completion percentage, the text, enabled state and
 * visibility of its back and forward buttons, and the actions those buttons run, where
 * ForwardExecute returns an object.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public interface ICommissioningStep
    {
        double FlowCompletionPercentage { get; }
        string ForwardButtonText { get; }
        string BackButtonText { get; }
        bool IsBackButtonEnabled { get; }
        bool IsForwardButtonEnabled { get; }
        bool IsBackButtonVisible { get; }
        bool IsForwardButtonVisible { get; }
        object ForwardExecute();
        void BackExecute();
    }
}
