using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Frequency and Range are nullable so that null means the value is not specified.
    /// </summary>
    public class CoMoRawDataAccRequest : CoMoRawDataRequestBase
    {
        /// <summary>
        /// Selects accelerometer frequency. 
        /// For Rcota Sensor allowed values: 800, 1600, 3200, 6400 Hz
        /// For PES sensor allowed values: 403, 806, 1613, 3226 Hz
        /// </summary>
        public float? Frequency { get; set; }

        public float? Range { get; set; }
    }

    /// <summary>
    /// Every ADC setting is nullable so that null leaves the setting unspecified.
    /// </summary>
    public class CoMoRawDataADCRequest : CoMoRawDataRequestBase
    {
        public byte? SNR { get; set; }
        public byte? Boost { get; set; }
        public byte? Dither { get; set; }
        public byte? Gain { get; set; }
        public byte? PreDiv { get; set; }
        public byte? Channels { get; set; }
    }

    /// <summary>
    /// Header read ahead of a raw data buffer; BufferSize and PayloadSize are kept as separate
    /// fields.
    /// </summary>
    public class CoMoRawDataBufferHeader
    {
        public uint BufferSize { get; set; }
        public uint Timestamp { get; set; }
        public ushort TimestampMs { get; set; }
        public float DataRate { get; set; }
        public byte DataType { get; set; }
        public byte DataHealth { get; set; }
        public uint PayloadSize { get; set; }
        public float Resolution { get; set; }
        public ushort UnitOfMeasure { get; set; }
        public ushort NoOfSamples { get; set; }
        public float CalibrationConstant { get; set; }
    }

    /// <summary>
    /// Magnetometer request; only Rcota sensors support it, while PES sensors have no magnetometer.
    /// </summary>
    public class CoMoRawDataMagRequest : CoMoRawDataRequestBase
    {
        /// <summary>
        /// Selects magnetometer frequency. 
        /// For Rcota Sensor allowed values: 400Hz
        /// For PES sensor allowed values: N/A - no magnetometer
        /// </summary>
        public float? Frequency { get; set; }

        /// <summary>
        /// Selects magnetometer range in Gauss
        /// For Rcota Sensor allowed values: +/-5.7[Gauss]
        /// For PES sensor allowed values: N/A - no magnetometer
        /// </summary>
        public float? Range { get; set; }
    }

    /// <summary>
    /// Microphone PDM filter settings; all are nullable so null leaves each unspecified.
    /// </summary>
    public class CoMoRawDataMicRequest : CoMoRawDataRequestBase
    {
        public byte? OverSamplingInterval { get; set; }
        public byte? DecimationRate { get; set; }
        public byte? CicStages { get; set; }
        public byte? FilterOrder { get; set; }
        public float? CutoffFrequency { get; set; }
        public CoMoPdmClk? PdmClk { get; set; }
    }

    /// <summary>
    /// A null member turns off the matching logging, so an empty request logs nothing.
    /// </summary>
    public class CoMoRawDataRequest
    {
        /// <summary>
        /// If specified, logs one accelerometer, otherwise configures CoMo for no accelerometer logging
        /// </summary>
        public CoMoRawDataAccRequest Accelerometer2Request { get; set; }

        /// <summary>
        /// If specified, logs all channels, otherwise no logging
        /// </summary>
        public CoMoRawDataSimultaneousRequest SimultaneousRequest { get; set; }
    }

    /// <summary>
    /// Sampling fields shared by all raw data channel requests; null means not specified.
    /// </summary>
    public class CoMoRawDataRequestBase
    {
        public float? SamplingRate { get; set; }
        public uint? SampleCount { get; set; }
    }

    /// <summary>
    /// A decoded raw data buffer: the parsed header plus the payload bytes.
    /// </summary>
    public class CoMoRawDataResult
    {
        public CoMoRawDataBufferHeader Header { get; set; }

        public byte[] Bytes { get; set; }
    }

    /// <summary>
    /// Groups the per-channel requests; a null member leaves that channel out of simultaneous
    /// logging.
    /// </summary>
    public class CoMoRawDataSimultaneousRequest
    {
        public CoMoRawDataAccRequest AccelerometerRequest { get; set; }
        public CoMoRawDataMagRequest MagnetometerRequest { get; set; }
        public CoMoRawDataADCRequest ADCRequest { get; set; }
        public CoMoRawDataMicRequest MicrophoneRequest { get; set; }
        public CoMoHwSyncBatteryReadRequest HwSyncBatteryReadRequest { get; set; }
    }
}
