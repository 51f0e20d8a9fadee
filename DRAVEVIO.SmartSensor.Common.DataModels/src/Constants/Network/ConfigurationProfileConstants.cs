using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    /// <summary>
    /// Configuration profile constants.
    /// </summary>
    public static class ConfigurationProfileConstants
    {
        /// <summary>
        /// The CO internal code for a MACHsense-R configuration profile for induction motor.
        /// </summary>
        public const int MsrMotorDolVtId = 11;

        /// <summary>
        /// The CO internal code for a MACHsense-R configuration profile for induction motor.
        /// </summary>
        public const int MsrMotorDolVId = 21;

        /// <summary>
        /// The CO internal code for a customer-specific MACHsense-R configuration profile for synchronous motor.
        /// </summary>
        public const int MsrMotorLorlarioSyncId = 32;

        /// <summary>
        /// The CO internal code for MACHsense-R configuration profile for synchronous motor.
        /// </summary>
        public const int MsrMotorSynchronousMotorsId = 74;

        /// <summary>
        /// List of all known codes for MACHsense-R configuration profiles for induction motor.
        /// </summary>
        public static readonly string[] InductionPredefinedConfigurationProfileCodes =
        {
            "MACHsense-R_Induct.:Vibr.+Temp.",
            "MACHsense-R_Induct.:Vibr."
        };

        /// <summary>
        /// List of all known codes for MACHsense-R configuration profiles for synchronous motor.
        /// </summary>
        public static readonly string[] SynchronousPredefinedConfigurationProfileCodes =
        {
            "MACHsense-R_Synchr.:Vibr.+Temp."
        };

        /// <summary>
        /// List of all known codes for MACHsense-R dynamic configuration profiles.
        /// </summary>
        public static readonly string[] DynamicConfigurationProfileCodes =
        {
            "MACHsense-R_Vibration(BodyHorizontal)",
            "MACHsense-R_Vibration(BodyVertical)",
            "MACHsense-R_Vibration(DEAxial)",
            "MACHsense-R_Vibration(DEHorizontal)",
            "MACHsense-R_Vibration(DEVertical)",
            "MACHsense-R_Vibration(NDEAxial)",
            "MACHsense-R_Vibration(NDEHorizontal)",
            "MACHsense-R_Vibration(NDEVertical)",
            "MACHsense-R_Motor_MotorTemp.",
            "MACHsense-R_Motor_MotorWindingTemp.",
            "MACHsense-R_Motor_MotorBearingTemp.",
            "MACHsense-R_Motor_MotorCoolingTemp."
        };
    }
}
