/*
 * Creates a plant from the entered name. OnCreate keeps the navigation parameters and fetches the
 * phone's position, and Done sends a new PlantResponse to AddPlantUseCase with this view model as
 * callback. The use case answers through one of the ICallback methods, which hide the progress
 * popup that Done showed. On success, the plant's unique id is written into the parameter object
 * the caller passed in, and the page goes back.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Plant;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Essentials;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// A new plant of the user's organization, at the phone's position where there is one: Done (with
    /// a name) creates it on the cloud and hands its unique id back in the AddPlantParameters.
    /// </summary>
    public class AddPlantViewModel : PageBaseViewModel, AddPlantUseCase.ICallback
    {
        private readonly AddPlantUseCase _addPlantUseCase;
        private AddPlantParameters _parameters;
        private Location _position;

        public AddPlantViewModel(AddPlantUseCase addPlantUseCase)
        {
            _addPlantUseCase = addPlantUseCase;
            // Done is enabled only while PlantName is not empty.
            CreateCommand(CmdDoneAsync, () => !string.IsNullOrEmpty(PlantName));
        }

        public string PlantName
        {
            get => Get<string>();
            set => Set(value);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _parameters = (AddPlantParameters)navigationData;
            // Until this await completes _position stays null, and Done then sends no coordinates.
            _position = await LocationUtils.GetCurrentPositionAsync();
        }

        private async Task CmdDoneAsync()
        {
            await Popup.ShowProgressAsync();
            await _addPlantUseCase.ExecuteAsync(new PlantResponse
            {
                PlantName = PlantName,
                UniqueID = Guid.NewGuid().ToString(),
                OrganizationID = SessionStore?.AuthSession?.OrganizationID ?? 0,
                LocationLatitude = _position?.Latitude.ToString(CultureInfo.InvariantCulture),
                LocationLongitude = _position?.Longitude.ToString(CultureInfo.InvariantCulture)
            }, this);
        }

        async void AddPlantUseCase.ICallback.OnAddPlantSuccess(PlantResponse plant)
        {
            await Popup.HideProgressAsync();
            // Set on the same object that came in as navigation data, so the caller can read it
            // after GoBackAsync.
            _parameters.AddedPlantUniqueId = plant.UniqueID;
            await Navigation.GoBackAsync();
        }

        async void AddPlantUseCase.ICallback.OnAddPlantError(string apiError)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), apiError);
        }
    }
}
