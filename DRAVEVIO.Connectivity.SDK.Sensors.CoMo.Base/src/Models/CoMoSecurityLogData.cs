/*
 * Security log payload for a login event: user role, event type, targeted component, an integer
 * status and the user's MAC as a string.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoSecurityLogData : ICoMoLogData
    {
        public byte UserRole { get; set; }
        public LoginEventType EventType { get; set; }
        public TargetComponent TargetedComponent { get; set; }
        public int Status { get; set; }
        public string UserMAC { get; set; }
    }
}
