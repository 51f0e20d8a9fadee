using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The product information of the serial number read from the code, one "key: value" row each;
    /// a serial the server does not know shows its error message.
    /// </summary>
    public class ProductInfoViewModel : PageBaseViewModel
    {
        public ProductInfoViewModel() : base(isSubModule: false)
        {
        }

        public string SerialNumber
        {
            get => Get<string>();
            private set => Set(value);
        }

        public List<string> ProductInfo
        {
            get => Get<List<string>>();
            private set => Set(value);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            SerialNumber = navigationData as string;

            var productInfo = await ApiInvoker.InvokeAsync(AssetApi.GetAssetProductInfo(SerialNumber)
                .OnFailure(e => Popup.ShowMessageAsync(e.Message)));
            ProductInfo = productInfo?.Select(p => $"{p.Key}: {p.Value}").ToList();
        }
    }
}
