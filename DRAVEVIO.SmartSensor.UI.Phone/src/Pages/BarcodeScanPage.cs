using System;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    /// <summary>
    /// The scanner without a camera: the code is entered by hand. Done stores it as the parameters'
    /// QRCode (an empty entry is an empty code) and hands it to ScanEndAction, or, without one, goes back to the caller, which reads
    /// QRCode.
    /// </summary>
    public class BarcodeScanPage : GenericPage, IBarcodeScanPage
    {
        protected override void Refresh()
        {
            Layout.Children.Clear();
            if (NavigationData == null)
                return;
            Title = Data("Title") as string ?? Title;
            var manualInput = Data("ManualInputSettings");
            var entry = new Entry { Placeholder = manualInput?.GetType().GetProperty("Placeholder")?.GetValue(manualInput) as string ?? "Code" };
            if (manualInput?.GetType().GetProperty("MaxLength")?.GetValue(manualInput) is int maxLength && maxLength > 0)
                entry.MaxLength = maxLength;
            Layout.Children.Add(new Label { Text = Data("HintText") as string });
            Layout.Children.Add(entry);
            Layout.Children.Add(new Button { Text = "Done", Command = new Command(() => Done(entry.Text ?? string.Empty)) });
        }

        private void Done(string code)
        {
            NavigationData.GetType().GetProperty("QRCode")?.SetValue(NavigationData, code);
            if (Data("ScanEndAction") is Action<string> scanEndAction)
                scanEndAction(code);
            else
                DependencyManager.Resolve<INavigationManager>().GoBackAsync();
        }
    }
}
