/*
 * Shows a fixed list of channel detail entries, copied into an observable collection at
 * construction, under the commissioning details title. Both buttons are always visible and
 * enabled, and forward always reads Done. Forward and back keep the base behavior of returning
 * null and doing nothing.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection
{
  public class ChannelDetailsStep : BaseCommissioningStep
  {
    public ChannelDetailsStep(IEnumerable<MsrChannelDetailEntry> channelDetails)
    {
      ChannelDetails = new ObservableCollection<MsrChannelDetailEntry>(channelDetails);
    }

    public ObservableCollection<MsrChannelDetailEntry> ChannelDetails
    {
      get => Get<ObservableCollection<MsrChannelDetailEntry>>();
      protected set => Set(value);
    }

    public override bool IsBackButtonEnabled => true;

    public override bool IsBackButtonVisible => true;

    public override bool IsForwardButtonVisible => true;

    public override bool IsForwardButtonEnabled => true;

    public override string ForwardButtonText => Localization.GetString("Button_Done").ToUpper();

    public override string Title => Localization.GetString("CommissioningDetails_Title");
  }
}
