/*
 * Exposes one method that clears cookies held by web views.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IClearWebViewCookies
    {
        void ClearCookies();
    }
}
