/*
 * Callback for a passkey write that the sensor accepted.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IAuthenticateListener : IEdwinBaseListener
    {
        void OnAuthenticateSuccess();
    }
}
