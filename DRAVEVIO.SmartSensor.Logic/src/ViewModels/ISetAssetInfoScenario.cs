using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Each Get method tells the screen which fields and picture options to show.
    /// </summary>
    public interface ISetAssetInfoScenario : IViewModelScenario<CommissioningScenario>, IViewModelComponent
    {
        void OnBackRequested();

        string GetTitle();
        bool GetSavePictures();
        bool GetShowAssetName();
        bool GetShowPlant();
        bool GetShowAssetGroup();
        bool GetShowExternalReference();
        bool GetShowDescription();
        bool GetAddPictureEnabled();

        /// <summary>
        /// Completes the scenario that is running and navigates to the next one
        /// </summary>
        void Complete();
    }
}
