/*
 * Extends IPopup with setters for the title text and the message text.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    public interface IDialogPopup : IPopup
    {
        void SetTitleText(string value);

        void SetMessageText(string value);
    }
}
