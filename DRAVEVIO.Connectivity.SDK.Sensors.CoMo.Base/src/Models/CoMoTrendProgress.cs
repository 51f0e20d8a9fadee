/*
 * Trend read progress as a Current count against a Total, settable only inside this assembly.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoTrendProgress
    {
        public int Current { get; internal set; }
        public int Total { get; internal set; }
    }
}
