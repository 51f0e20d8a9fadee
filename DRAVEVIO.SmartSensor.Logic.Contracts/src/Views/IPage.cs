namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    /// <summary>
    /// Marker of a page that INavigationManager opens.
    /// </summary>
    public interface IPage
    {
    }
}
