/*
 * Presents a list of asset types for one commissioning step and tracks the single chosen item. The
 * constructor copies the input into Items and leaves the forward button disabled until a choice is
 * made. It also records whether every type has IsUnique set, and that flag alone decides whether
 * the back button is shown as a cancel action. Picking an item flags it, enables forward and
 * labels forward Done or Continue. Forward returns the chosen item, and back reports a cancel
 * through the supplied callback.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection
{
  public class AssetTypeSelectionStep : BaseCommissioningStep
  {
    private readonly SelectAssetTypeEventHandler _closedCallback;

    public AssetTypeSelectionStep(IEnumerable<AssetTypeListItem> assetTypes, SelectAssetTypeEventHandler closedCallback)
    {
      Items = new ObservableCollection<AssetTypeListItem>(assetTypes);

      IsForwardButtonEnabled = false;

      // All returns true for an empty list, so with no asset types the cancel button is shown.
      AreAllAssetTypesWithUniqueConfigurationProfile = assetTypes.All(at => at.IsUnique);

      SetForwardButtonText();

      _closedCallback = closedCallback;
    }

    public override object ForwardExecute() => SelectedAssetType;

    public override void BackExecute() => _closedCallback?.Invoke(DialogResult.Cancel, null, null);

    public ObservableCollection<AssetTypeListItem> Items { get; private set; }

    public bool AreAllAssetTypesWithUniqueConfigurationProfile { get; }

    public AssetTypeListItem SelectedAssetType
    {
      get => Get<AssetTypeListItem>();
      set
      {
        // Unflagging every item first keeps at most one item marked. A null value only clears the
        // flags and leaves the stored selection, button state and text as they were.
        ClearSelection();
        if (value != null)
        {
          Set(value);
          value.IsSelected = true;
          IsForwardButtonEnabled = true;
          SetForwardButtonText(value);
        }
      }
    }

    public string Subtitle => Localization.GetString("SelectAssetType_Message");

    public override string Title => Localization.GetString("SelectAssetType_Title");

    public override bool IsBackButtonVisible => AreAllAssetTypesWithUniqueConfigurationProfile;

    public override bool IsBackButtonEnabled => AreAllAssetTypesWithUniqueConfigurationProfile;

    public override string BackButtonText => AreAllAssetTypesWithUniqueConfigurationProfile ?
                                                Localization.GetString("Button_Cancel").ToUpper() :
                                                string.Empty;

    public override bool IsForwardButtonVisible => true;

    public override double FlowCompletionPercentage => 0.3;

    private void ClearSelection()
    {
      foreach (var at in Items)
      {
        at.IsSelected = false;
      }
    }

    private void SetForwardButtonText(AssetTypeListItem value = null)
    {
      if (value != null)
      {
        ForwardButtonText = value.IsUnique ? Localization.GetString("Button_Done").ToUpper() : Localization.GetString("Button_Continue").ToUpper();
      }
    }
  }
}
