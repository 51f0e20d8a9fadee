/*
 * Holds the fields of a passkey exchange: request and reply bytes, a role byte, the passkey bytes
 * and a lockout time.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoPasskey
    {
        public byte UserRequest { get; set; }
        public byte SensorReply { get; set; }
        public byte Role { get; set; }
        public byte[] Passkey { get; set; }
        public uint LockoutTime { get; set; }
    }
}
