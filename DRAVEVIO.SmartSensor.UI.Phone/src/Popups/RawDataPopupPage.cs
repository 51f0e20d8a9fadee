using System;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    /// <summary>
    /// The raw data reading's status; the job reports from its own thread, so the text is set on the
    /// main thread. Closing hides the popup without a result.
    /// </summary>
    public class RawDataPopupPage : PopupPage, IRawDataPopup
    {
        public RawDataPopupPage(string title) : base(title, null)
        {
        }

        public Action Closing { get; set; }

        public void SetPercentage(int percentage) => SetRawDataStatus($"{percentage} %");

        public void SetRawDataStatus(string message) => Device.BeginInvokeOnMainThread(() => SetMessageText(message));

        public void CloseRawDataPopup() => Closing?.Invoke();
    }
}
