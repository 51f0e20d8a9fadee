/*
 * The mobile platforms the SDK can run on.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Contracts
{
    public enum PlatformType
    {
        Android,
        iOS
    }
}
