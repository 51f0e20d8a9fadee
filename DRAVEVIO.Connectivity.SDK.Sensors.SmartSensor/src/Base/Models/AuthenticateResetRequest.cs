namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// Changes the sensor's passkey (a number from 0 to 65535).
    /// </summary>
    public class AuthenticateResetRequest
    {
        public short OldPassword { get; set; }

        public short NewPassword { get; set; }
    }
}
