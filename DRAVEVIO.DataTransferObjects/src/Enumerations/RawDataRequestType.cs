namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// This enum has no string converter, so it is exchanged by number; zero is Accelerometer and
    /// is also the default when a value is unset.
    /// </summary>
    public enum RawDataRequestType
    {
        /// <summary>
        /// Commands V0A, V5, V0B
        /// </summary>
        Accelerometer = 0,
        /// <summary>
        /// This member has no command list documented, unlike the other request types.
        /// </summary>
        Magnetometer = 1,
        /// <summary>
        /// Commands V3, V6, V4
        /// </summary>
        Accelerometer2 = 2,
        /// <summary>
        /// Commands V1, V7, V2
        /// </summary>
        Microphone = 3,
        /// <summary>
        /// Commands C12
        /// </summary>
        ADC = 4,
        /// <summary>
        /// This command will perform Simultaneous HW sync, Battery reading and time critical measurements which will enable to measure RMS/Speed
        /// </summary>
        HwSyncBatteryRead = 5,
        /// <summary>
        /// This command will collect raw data from bearing, temperature and magnetic sensors.        
        /// </summary>
        Handheld = 6
    }
}
