/*
 * Log payload, implementing ICoMoLogData, that carries a reset reason.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoResetReasonLogData : ICoMoLogData
    {
        public CoMoResetReason ResetReason { get; set; }
    }
}
