/*
 * Names the two transports a device config can declare for reaching a device.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes
{
    public enum CommunicationType
    {
        BluetoothLE,
        RestApi
    }
}
