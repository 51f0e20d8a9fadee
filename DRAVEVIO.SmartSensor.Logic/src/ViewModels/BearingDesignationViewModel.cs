using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The value selection wizard of a bearing number item of the nameplate: the bearing numbers it
    /// can take (its available, else its suggested values) to choose from, or one typed; Done puts it
    /// into the item and goes back.
    /// </summary>
    public class BearingDesignationViewModel : PageBaseViewModel
    {
        private BearingDesignationParameters _parameters;

        public BearingDesignationViewModel()
        {
            CreateCommand<string>(CmdSelectBearingNumber);
            CreateCommand(CmdDoneAsync);
        }

        public string NameplateTitle
        {
            get => Get<string>();
            private set => Set(value);
        }

        public List<string> BearingNumbers
        {
            get => Get<List<string>>();
            private set => Set(value);
        }

        public string BearingNumber
        {
            get => Get<string>();
            set => Set(value);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _parameters = (BearingDesignationParameters)navigationData;
            var item = _parameters.BearingNameplateItem;
            NameplateTitle = _parameters.NameplateTitle;
            BearingNumbers = (item.AvailablePrimaryValues?.Any() == true ? item.AvailablePrimaryValues.Select(v => v.Label) : item.SuggestedPrimaryValues)?.ToList();
            BearingNumber = item.PrimaryValue;
        }

        private void CmdSelectBearingNumber(string bearingNumber)
        {
            BearingNumber = bearingNumber;
        }

        private async Task CmdDoneAsync()
        {
            _parameters.BearingNameplateItem.PrimaryValue = BearingNumber;
            await Navigation.GoBackAsync();
        }
    }
}
