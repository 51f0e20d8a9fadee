using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Gateway;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningToolset
{
    /// <summary>
    /// Represents the ViewModel for the CommissioningToolsetGatewayInformationPage.
    /// </summary>
    /// <seealso cref="PageBaseViewModel" />
    public class CommissioningToolsetGatewayInformationViewModel : PageBaseViewModel
    {
        #region Properties

        private readonly GetAllGatewaysWithSensorsUseCase _getAllGatewaysInfoUseCase;

        /// <summary>
        /// A collection holding all the gateways returned by the API.
        /// </summary>
        public ObservableCollection<DeviceExtendedResponse> Gateways { get; set; }

        /// <summary>
        /// A bool to represent if the "No Gateways Found" element is visable or not. Affected by the result of IntializeGatewaysAsync task.
        /// </summary>
        public bool NoGatewaysFoundIsVisible { get => Get<bool>(); set => Set(value); }

        /// <summary>
        /// A bool that represents the state of whats the list's IsRefreshing state.
        /// </summary>
        public bool IsRefreshing { get => Get<bool>(); set => Set(value); }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="CommissioningToolsetGatewayInformationViewModel"/> class.
        /// </summary>
        public CommissioningToolsetGatewayInformationViewModel(GetAllGatewaysWithSensorsUseCase getAllGatewaysInfoUseCase)
            : base(isLoginRequired: false)
        {
            // Commands are created here and not in OnCreate, so they are ready before the first
            // refresh runs.
            _getAllGatewaysInfoUseCase = getAllGatewaysInfoUseCase;
            Gateways = new ObservableCollection<DeviceExtendedResponse>();
            NoGatewaysFoundIsVisible = false;
            CreateCommand<DeviceExtendedResponse>(CmdGoGatewayDetailsPageAsync);
            CreateCommand(CmdRefreshAsync);
        }

        #endregion Constructors

        #region Over-rides

        /// <summary>
        /// Called when [create] or [initialize].
        /// If creation of the instance is NOT intended to happen only once during the application life-cycle,
        ///     then the tasks that initiate data-binding/calling-API should be added on another over-ride OnStart().
        /// </summary>
        /// <param name="navigationData">The navigation data.</param>
        public async override void OnCreate(object navigationData)
        {
            // This is async void, so an exception from the refresh is not observed by the caller.
            await CmdRefreshAsync();
        }

        #endregion Over-rides

        #region Commands

        private async Task CmdGoGatewayDetailsPageAsync(DeviceExtendedResponse userDeviceExtendedResponse)
        {
            await Navigation.GoPageAsync<ICommissioningToolsetGatewayDetailsPage>(userDeviceExtendedResponse);
        }

        /// <summary>
        /// IsRefreshing is not reset if InitializeGatewaysAsync throws, so the list's refresh state
        /// would stay on.
        /// </summary>
        private async Task CmdRefreshAsync()
        {
            IsRefreshing = true;
            await InitializeGatewaysAsync();
            IsRefreshing = false;
        }

        #endregion Commands

        private async Task InitializeGatewaysAsync()
        {
            var gateways = await _getAllGatewaysInfoUseCase.ExecuteAsync();

            // The list is cleared only after the call returns, so the old items stay visible while
            // the request is running.
            Gateways.Clear();

            // A null result is treated like an empty one and shows the "No Gateways Found"
            // element.
            if (gateways != null)
            {
                Gateways.AddAll(gateways);
            }

            NoGatewaysFoundIsVisible = Gateways.HasAny == false;
        }
    }
}
