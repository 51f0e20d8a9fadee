/*
 * Declares what a nameplate-setting step of the commissioning flow gives its page (texts, image
 * options, saving, the nameplate list) and the back and confirm actions the page reports back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public interface ISetNameplateScenario : IViewModelScenario<CommissioningScenario>, IViewModelComponent
    {
        string GetTitle();
        string GetSummary();
        bool GetEditImageAllowed();
        string GetStaticImage();
        bool GetSavePictures();
        Task<IEnumerable<NameplateModel>> GetNameplateListAsync();
        void OnBackRequested();
        void OnNameplateConfirmed();

        // Only scenarios with a date to pick set a minimum.
        DateTime GetDatePickerMinimumDate() => DateTime.MinValue;
    }
}
