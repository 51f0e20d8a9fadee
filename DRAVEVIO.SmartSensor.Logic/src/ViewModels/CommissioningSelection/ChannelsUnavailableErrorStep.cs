/*
 * Error step that shows upper-cased Continue and Back texts under the profile selection title.
 * Back is always visible and enabled, and both actions keep the base behavior.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection
{
  public class ChannelsUnavailableErrorStep : BaseCommissioningStep
  {
    public ChannelsUnavailableErrorStep()
    {
    }

    public override string ForwardButtonText => Localization.GetString("Button_Continue").ToUpper();

    public override string BackButtonText => Localization.GetString("Button_Back").ToUpper();

    public override bool IsBackButtonEnabled => true;

    public override bool IsBackButtonVisible => true;

    public override string Title => Localization.GetString("SelectProfile_Title");
  }
}
