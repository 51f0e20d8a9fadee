/*
 * Serves as the start page of the commissioning toolset. The constructor registers one command per
 * destination, and each command only navigates to a page. Only gateway commissioning passes data
 * to its page.
 */
using System;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset
{
    /// <summary>
    /// Represents the ViewModel for the CommissioningToolsetLandingPage.
    /// </summary>
    /// <seealso cref="PageBaseViewModel" />
    public class CommissioningToolsetLandingViewModel : PageBaseViewModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="CommissioningToolsetLandingViewModel"/> class.
        /// </summary>
        public CommissioningToolsetLandingViewModel() : base(isLoginRequired: false)
        {
            // Each handler registered here is one of the parameterless private async methods
            // below.
            CreateCommand(CmdGoSensorListPageAsync);
            CreateCommand(CmdGoGatewayCommissionPageAsync);
            CreateCommand(CmdGoGatewayInformationPageAsync);
            CreateCommand(CmdGoScanSensorsPageAsync);
        }

        #endregion Constructors

        private async Task CmdGoSensorListPageAsync()
        {
            await Navigation.GoPageAsync<ICommissioningToolsetSensorListPage>();
        }

        private async Task CmdGoGatewayCommissionPageAsync()
        {
            // Gateway commissioning reuses the generic sensor scan page. ScanSensorParameters set
            // it to the CommissionGateway scenario, give it a localized title, and limit it to the
            // types from SensorTypeUtils.GetGatewayTypes.
            await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters()
            {
                Scenario = ScanSensorScenario.CommissionGateway,
                Title = Localization.GetString("Title_SelectGateway"),
                FilterBySensorTypes = SensorTypeUtils.GetGatewayTypes()
            });
        }

        private async Task CmdGoGatewayInformationPageAsync()
        {
            await Navigation.GoPageAsync<ICommissioningToolsetGatewayInformationPage>();
        }

        private async Task CmdGoScanSensorsPageAsync()
        {
            await Navigation.GoPageAsync<ICommissioningToolsetScanSensorPage>();
        }
    }
}
