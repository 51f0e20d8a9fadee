/*
 * Declares one empty GenericPage subclass for each page interface, so the view layer has a
 * concrete page for every interface the logic navigates to. None of these classes has layout or
 * behavior of its own. Adding a page means adding a one-line class here that implements its
 * interface. The four activation pages differ from the rest only by overriding ViewModelName, so
 * several interfaces can share one view model.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    // One page class per page interface; GenericPage lays out the view model named after it.
    public class AboutPage : GenericPage, IAboutPage { }
    /// <summary>
    /// Each page here relies on a view model existing under the name derived from its class name;
    /// renaming either one breaks the pairing.
    /// </summary>
    public class AddPlantPage : GenericPage, IAddPlantPage { }
    public class AdvancedMeasurementPage : GenericPage, IAdvancedMeasurementPage { }
    public class AssetListPage : GenericPage, IAssetListPage { }
    public class BearingDesignationPage : GenericPage, IBearingDesignationPage { }
    public class CommissioningToolsetGatewayDetailsPage : GenericPage, ICommissioningToolsetGatewayDetailsPage { }
    public class CommissioningToolsetGatewayInformationPage : GenericPage, ICommissioningToolsetGatewayInformationPage { }
    public class CommissioningToolsetLandingPage : GenericPage, ICommissioningToolsetLandingPage { }
    public class CommissioningToolsetScanSensorPage : GenericPage, ICommissioningToolsetScanSensorPage { }
    public class CommissioningToolsetSensorDetailPage : GenericPage, ICommissioningToolsetSensorDetailPage { }
    public class CommissioningToolsetSensorListPage : GenericPage, ICommissioningToolsetSensorListPage { }
    public class FirmwareUpdatePage : GenericPage, IFirmwareUpdatePage { }
    public class HelpPage : GenericPage, IHelpPage { }
    public class JoinOrganizationPage : GenericPage, IJoinOrganizationPage { }
    public class LaserWarningPage : GenericPage, ILaserWarningPage { }
    public class PictureDetailPage : GenericPage, IPictureDetailPage { }
    public class PictureListPage : GenericPage, IPictureListPage { }
    public class PlantLocationPage : GenericPage, IPlantLocationPage { }
    public class ProductInfoPage : GenericPage, IProductInfoPage { }
    public class SensorActivationQrCodePage : GenericPage, ISensorActivationQrCodePage { }
    public class SensorActivationSelectionPage : GenericPage, ISensorActivationSelectionPage { }
    public class SensorScanPage : GenericPage, ISensorScanPage { }
    public class SetAssetInfoPage : GenericPage, ISetAssetInfoPage { }
    public class SetAssetMountingPage : GenericPage, ISetAssetMountingPage { }
    public class SettingsPage : GenericPage, ISettingsPage { }
    public class SparePartsInformationPage : GenericPage, ISparePartsInformationPage { }
    public class TransferAssetPage : GenericPage, ITransferAssetPage { }
    public class TrendDataPage : GenericPage, ITrendDataPage { }
    public class TutorialPage : GenericPage, ITutorialPage { }

    // The four activation methods share one view model.
    public class ButtonClickActivationPage : GenericPage, IButtonClickActivationPage { public override string ViewModelName => "SensorActivationViewModel"; }
    /// <summary>
    /// The override is a plain string, so renaming SensorActivationViewModel means changing it here
    /// in all four places.
    /// </summary>
    public class FlipActivationPage : GenericPage, IFlipActivationPage { public override string ViewModelName => "SensorActivationViewModel"; }
    public class NfcActivationPage : GenericPage, INfcActivationPage { public override string ViewModelName => "SensorActivationViewModel"; }
    public class VibrationActivationPage : GenericPage, IVibrationActivationPage { public override string ViewModelName => "SensorActivationViewModel"; }
}
