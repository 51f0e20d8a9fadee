/*
 * Base for commissioning steps that holds the button texts, the enabled and visible flags and the
 * completion share in the base dictionary through Get and Set. Subclasses either set these through
 * the protected setters or override the getters with fixed values. Forward returns null and back
 * does nothing unless overridden.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.CommissioningSelection
{
  public class BaseCommissioningStep : ObservableDictionary, ICommissioningStep
  {
    public BaseCommissioningStep()
    {
      // Localization is resolved first because the default texts below need it. Forward and back
      // default to the upper-cased Done and Back strings, and the completion share defaults to 1.
      Localization = DependencyManager.Resolve<ILocalization>();
      BackButtonText = Localization.GetString("Button_Back").ToUpper();
      ForwardButtonText = Localization.GetString("Button_Done").ToUpper();
      FlowCompletionPercentage = 1;
    }

    public virtual object ForwardExecute() => null;

    public virtual void BackExecute()
    {
    }

    public virtual string Title { get; }

    protected ILocalization Localization { get; }

    public virtual string ForwardButtonText
    {
      get => Get<string>();
      protected set => Set(value);
    }

    public virtual string BackButtonText
    {
      get => Get<string>();
      protected set => Set(value);
    }

    public virtual bool IsForwardButtonEnabled
    {
      get => Get<bool>();
      protected set => Set(value);
    }

    public virtual bool IsBackButtonEnabled
    {
      get => Get<bool>();
      protected set => Set(value);
    }

    public virtual bool IsBackButtonVisible
    {
      get => Get<bool>();
      protected set => Set(value);
    }

    public virtual bool IsForwardButtonVisible
    {
      get => Get<bool>();
      protected set => Set(value);
    }

    public virtual double FlowCompletionPercentage
    {
      get => Get<double>();
      protected set => Set(value);
    }
  }
}
