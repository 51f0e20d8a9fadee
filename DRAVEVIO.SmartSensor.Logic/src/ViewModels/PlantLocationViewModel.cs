/*
 * Loads the organization's plants once, when the page opens, and turns each one into a display
 * string for binding.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The plants of the user's organization with their health, one "plant: health" row each.
    /// </summary>
    public class PlantLocationViewModel : PageBaseViewModel
    {
        public PlantLocationViewModel() : base(isSubModule: false)
        {
        }

        public List<string> Plants
        {
            get => Get<List<string>>();
            private set => Set(value);
        }

        /// <summary>
        /// The base setup runs before the await. A failed call shows its message in a popup. A null
        /// result leaves Plants null instead of an empty list, and a missing session passes a null
        /// organization ID to the request.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            var plants = await ApiInvoker.InvokeAsync(PlantApi.GetPlantListWithHealth(SessionStore.AuthSession?.OrganizationID)
                .OnFailure(e => Popup.ShowMessageAsync(e.Message)));
            Plants = plants?.Select(p => $"{p.PlantName}: {p.HealthStatus}").ToList();
        }
    }
}
