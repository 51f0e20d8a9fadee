namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// The payload of a firmware log entry.
    /// </summary>
    public interface ICoMoLogData
    {
    }
}
