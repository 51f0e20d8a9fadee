namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Byte codes that identify the raw data source on the wire; the values must stay as they are.
    /// </summary>
    internal enum RawDataSensorTypes : byte
    {
        /// <summary>
        /// Narrow Band Accelerometer
        /// </summary>
        NarrowBandAccelerometer = 0x01,
        /// <summary>
        /// Piezo Accelerometer X Axis
        /// </summary>
        PiezoAccelerometerX = 0x02,
        /// <summary>
        /// Piezo Accelerometer Y Axis
        /// </summary>
        PiezoAccelerometerY = 0x03,
        /// <summary>
        /// Piezo Accelerometer Z Axis
        /// </summary>
        PiezoAccelerometerZ = 0x04,
        /// <summary>
        /// Temperature (Skin temperature)
        /// </summary>
        Temperature = 0x05,
        /// <summary>
        /// Magnetometer
        /// </summary>
        Magnetometer = 0x06,
        /// <summary>
        /// Velocity Waveform
        /// </summary>
        VelocityWaveform = 0x07,
        /// <summary>
        /// Analog Microphone
        /// </summary>
        AnalogMicrophone = 0x08,
        /// <summary>
        /// Simultaneous Sensor Acquisition
        /// </summary>
        SimultaneousAquisition = 0x09,
        /// <summary>
        /// Digital microphone
        /// </summary>
        DigitalMicrophone = 0x0A,
    }
}
