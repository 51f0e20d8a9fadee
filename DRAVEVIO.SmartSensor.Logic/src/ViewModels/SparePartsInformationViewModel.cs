/*
 * Fetches the asset's spare parts once when the page opens and exposes them for binding.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The spare parts the cloud lists for the asset's serial number.
    /// </summary>
    public class SparePartsInformationViewModel : PageBaseViewModel
    {
        public List<SparePartResponse> SpareParts
        {
            get => Get<List<SparePartResponse>>();
            private set => Set(value);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // The navigation data must be the serial number string, because the cast throws for
            // any other type. A failure shows its message under the localized spare parts title.
            SpareParts = await ApiInvoker.InvokeAsync(AssetApi.GetAssetSparePartsInfo((string)navigationData)
                .OnFailure(error => Popup.ShowMessageAsync(Localization.GetString("Text_SparePartsInfo"), error.Message)));
        }
    }
}
