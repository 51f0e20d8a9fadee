namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    /// <summary>
    /// Marker of a popup that IPopupManager shows and hides.
    /// </summary>
    public interface IPopup
    {
    }
}
