namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Settings the platform gives the logic.
    /// </summary>
    public interface IConfiguration
    {
        int DefaultTimeoutMs { get; }
    }
}
