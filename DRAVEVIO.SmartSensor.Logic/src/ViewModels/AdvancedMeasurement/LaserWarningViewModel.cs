/*
 * Shows a laser warning. Acknowledging it opens the advanced measurement page and forwards the
 * asset from this page's navigation data.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.AdvancedMeasurement
{
    public class LaserWarningViewModel
        : PageBaseViewModel
    {
        private LaserWarningParameters _parameters;

        public LaserWarningViewModel() : base(false)
        {
            CreateCommand(CmdAcknowledge);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // Null unless the navigation data is LaserWarningParameters; CmdAcknowledge reads
            // _parameters.Asset.
            _parameters = navigationData as LaserWarningParameters;
        }

        private async void CmdAcknowledge()
        {
            // The key for this command is "Acknowledge", taken from the method name.
            await Navigation.GoPageAsync<IAdvancedMeasurementPage>(new AdvancedMeasurementParameters()
            {
                Asset = _parameters.Asset
            }, null, true);
        }
    }
}
