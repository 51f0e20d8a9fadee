namespace DRAVEVIO.Connectivity.SDK.Core.Contracts
{
    /// <summary>
    /// What the platform tells the SDK about itself.
    /// </summary>
    public interface IPlatformServices
    {
        PlatformType Platform { get; }
    }
}
