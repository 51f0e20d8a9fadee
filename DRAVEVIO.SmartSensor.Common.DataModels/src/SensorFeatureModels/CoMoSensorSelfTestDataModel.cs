/*
 * Describes one self-test result as a tree of plain settable classes, in which
 * CoMoSensorSelfTestDataModel holds ten sub-results. Each of the ten has a Health object made only
 * of bool flags. All of them except ExFlashSelfTestModel also carry measured values, such as
 * version bytes, temperatures or per-axis statistics. Nothing here creates, fills or links the
 * objects, so every reference, including each Health, may be null until the caller sets it.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    /// <summary>
    /// Root of the tree. Each property refers to a separate object, and none is created by default,
    /// so all ten start as null.
    /// </summary>
    public class CoMoSensorSelfTestDataModel
    {
        public WhChipSelfTestModel WhChipSelfTest { get; set; }
        public ExFlashSelfTestModel ExFlashSelfTest { get; set; }
        public RtcSelfTestModel RtcSelfTest { get; set; }
        public McuSelfTestModel McuSelfTest { get; set; }
        public NarrowBandAccSelfTestModel NarrowBandAccSelfTest { get; set; }
        public WideBandAccSelfTestModel WideBandAccSelfTest { get; set; }
        public MagnetometerSelfTestModel MagnetometerSelfTest { get; set; }
        public DigitalMicSelfTestModel DigitalMicSelfTest { get; set; }
        public TemperatureSelfTestModel TemperatureSelfTest { get; set; }
        public RssiSelfTestModel RssiSelfTest { get; set; }
    }

    /// <summary>
    /// Health flags plus identity data: the API version, the hardware model and revision, and a
    /// three-part software version, each held as a single byte.
    /// </summary>
    public class WhChipSelfTestModel
    {
        public WhChipSelfTestHealthModel Health { get; set; }
        public byte ApiVersion { get; set; }
        /// <summary>
        /// Byte arrays keep the order and length they were assigned. Nothing here fixes how many
        /// bytes SerialNumber or SwBuildNumber hold.
        /// </summary>
        public byte[] SerialNumber { get; set; }
        public byte HwModel { get; set; }
        public byte HwRevision { get; set; }
        public byte SwMajorRevision { get; set; }
        public byte SwMinorRevision { get; set; }
        public byte SwPatchNumber { get; set; }
        public byte[] SwBuildNumber { get; set; }
    }

    /// <summary>
    /// Three independent bool flags, all false on a new instance. Unlike most health classes here,
    /// it has no CommError flag.
    /// </summary>
    public class WhChipSelfTestHealthModel
    {
        public bool DeviceConfigNotPresent { get; set; }
        public bool DeviceNotFound { get; set; }
        public bool NoNetworkDetected { get; set; }
    }

    /// <summary>
    /// The only sub-result with no measured value, just its Health flags.
    /// </summary>
    public class ExFlashSelfTestModel
    {
        public ExFlashSelfTestHealthModel Health { get; set; }
    }

    public class ExFlashSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
        public bool PatternReadBack { get; set; }
    }

    public class RtcSelfTestModel
    {
        public RtcSelfTestHealthModel Health { get; set; }
        /// <summary>
        /// Nullable, so an absent ComoTime stays distinct from a reading of 0.
        /// </summary>
        public uint? ComoTime { get; set; }
    }

    public class RtcSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
        public bool TimeReadBack { get; set; }
    }

    public class McuSelfTestModel
    {
        public McuSelfTestHealthModel Health { get; set; }
        /// <summary>
        /// A single float reading. Unlike ComoTime it is not nullable, so an unset value reads as
        /// 0.
        /// </summary>
        public float MeasureTemperature { get; set; }
    }

    public class McuSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
        public bool VerifyCodeCRCFailed { get; set; }
        public bool VerifyRAMFailed { get; set; }
    }

    /// <summary>
    /// Per-axis statistics for X, Y and Z: a float RMS with a short minimum, maximum and average
    /// for each axis, twelve values in all.
    /// </summary>
    public class NarrowBandAccSelfTestModel
    {
        public NarrowBandAccSelfTestHealthModel Health { get; set; }
        public float RmsX { get; set; }
        public short MinX { get; set; }
        public short MaxX { get; set; }
        public short AverageX { get; set; }
        public float RmsY { get; set; }
        public short MinY { get; set; }
        public short MaxY { get; set; }
        public short AverageY { get; set; }
        public float RmsZ { get; set; }
        public short MinZ { get; set; }
        public short MaxZ { get; set; }
        public short AverageZ { get; set; }
    }

    /// <summary>
    /// Ten flags: CommError, DeviceNotFound, the two verify checks, and six per-axis ST failure
    /// flags, one Pos and one Neg for each axis.
    /// </summary>
    public class NarrowBandAccSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
        public bool VerifyCodeCRC { get; set; }
        public bool VerifyRAM { get; set; }
        public bool XAxisPosSTFail { get; set; }
        public bool YAxisPosSTFail { get; set; }
        public bool ZAxisPosSTFail { get; set; }
        public bool XAxisNegSTFail { get; set; }
        public bool YAxisNegSTFail { get; set; }
        public bool ZAxisNegSTFail { get; set; }
    }

    /// <summary>
    /// The same statistics as NarrowBandAccSelfTestModel, but for a single channel: one RMS,
    /// minimum, maximum and average, with no axis split.
    /// </summary>
    public class WideBandAccSelfTestModel
    {
        public WideBandAccSelfTestHealthModel Health { get; set; }
        public float Rms { get; set; }
        public short Min { get; set; }
        public short Max { get; set; }
        public short Average { get; set; }
    }

    /// <summary>
    /// Only the CommError and DeviceNotFound pair, which every health class carries except those
    /// for WhChip and RSSI.
    /// </summary>
    public class WideBandAccSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
    }

    /// <summary>
    /// The same twelve-value per-axis layout as NarrowBandAccSelfTestModel, with float RMS and
    /// short minimum, maximum and average.
    /// </summary>
    public class MagnetometerSelfTestModel
    {
        public MagnetometerSelfTestHealthModel Health { get; set; }
        public float RmsX { get; set; }
        public short MinX { get; set; }
        public short MaxX { get; set; }
        public short AverageX { get; set; }
        public float RmsY { get; set; }
        public short MinY { get; set; }
        public short MaxY { get; set; }
        public short AverageY { get; set; }
        public float RmsZ { get; set; }
        public short MinZ { get; set; }
        public short MaxZ { get; set; }
        public short AverageZ { get; set; }
    }

    /// <summary>
    /// The two general flags plus one ST failure flag for each axis.
    /// </summary>
    public class MagnetometerSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
        public bool XAxisSTFail { get; set; }
        public bool YAxisSTFail { get; set; }
        public bool ZAxisSTFail { get; set; }
    }

    /// <summary>
    /// The same four single-channel statistics as WideBandAccSelfTestModel.
    /// </summary>
    public class DigitalMicSelfTestModel
    {
        public DigitalMicSelfTestHealthModel Health { get; set; }
        public float Rms { get; set; }
        public short Min { get; set; }
        public short Max { get; set; }
        public short Average { get; set; }
    }

    public class DigitalMicSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
    }

    /// <summary>
    /// One float reading next to its Health flags.
    /// </summary>
    public class TemperatureSelfTestModel
    {
        public TemperatureSelfTestHealthModel Health { get; set; }
        public float SkinTemperature { get; set; }
    }

    public class TemperatureSelfTestHealthModel
    {
        public bool CommError { get; set; }
        public bool DeviceNotFound { get; set; }
    }

    public class RssiSelfTestModel
    {
        public RssiSelfTestHealthModel Health { get; set; }
        /// <summary>
        /// Signed bytes, so both values run from -128 to 127. They are plain readings with no range
        /// check.
        /// </summary>
        public sbyte CoMoFetchedRSSIdBm { get; set; }
        public sbyte CoMoFetchedRSSIChannelIndexdBm { get; set; }
    }

    /// <summary>
    /// Its single flag takes the place of the CommError and DeviceNotFound pair that most other
    /// health classes use.
    /// </summary>
    public class RssiSelfTestHealthModel
    {
        public bool RssiDataCollectionFailed { get; set; }
    }
}
