/*
 * Plain bag of password rules and defaults passed to the password popups; the length limits are 0
 * unless set.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public class PasswordInformation
    {
        public string DefaultPasskey { get; set; }

        public int MinPasswordLength { get; set; }

        public int MaxPasswordLength { get; set; }

        public bool IsNumericPassword { get; set; }

        public bool IsAidSupported { get; set; }
    }
}
