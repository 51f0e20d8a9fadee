/*
 * Models the result of a CoMo self-test: header values (time, BLE MAC and name, WirelessHART MAC
 * and a CRC) plus one sub-result per component. Each sub-result holds a health object and, for the
 * measuring components, measured statistics. All properties of the outer class and of the
 * component classes have internal setters, so only code in this assembly can fill them. Each
 * health class turns a 16-bit status word into named bool flags in its constructor by testing
 * fixed bit indexes with ByteUtils.GetBit. Bits with no mapped flag are ignored. Crc is only
 * stored; nothing here validates it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public class CoMoSelfTest
    {
        /// <summary>
        /// Raw uint time value, as recorded with the self-test.
        /// </summary>
        public uint Time { get; internal set; }

        /// <summary>
        /// The internal setter guards only the reference; a caller that holds this array can still
        /// change its bytes, and the same is true for BLEName and WirelessHARTMacAddr.
        /// </summary>
        public byte[] BLEMacAddress { get; internal set; }

        public byte[] BLEName { get; internal set; }

        public byte[] WirelessHARTMacAddr { get; internal set; }

        public CoMoSelfTestData SensorSelfTestData { get; internal set; }

        /// <summary>
        /// Stored as received; any check against the other fields must happen where the object is
        /// built.
        /// </summary>
        public ushort Crc { get; internal set; }

        #region Classes
        /// <summary>
        /// Groups the ten component results; any of them can stay null if the code that builds the
        /// object does not assign it.
        /// </summary>
        public class CoMoSelfTestData
        {
            public CoMoWHChipSelfTest WhChipSelfTest { get; internal set; }
            public CoMoExFlashSelfTest ExFlashSelfTest { get; internal set; }
            public CoMoRTCSelfTest RTCSelfTest { get; internal set; }
            public CoMoMcuSelfTest McuSelfTest { get; internal set; }
            public CoMoNarrowBandAccSelfTest NarrowBandAccSelfTest { get; internal set; }
            public CoMoWideBandAccSelfTest WideBandAccSelfTest { get; internal set; }
            public CoMoMagnetometerSelfTest MagnetometerSelfTest { get; internal set; }
            public CoMoDigitalMicSelfTest DigitalMicSelfTest { get; internal set; }
            public CoMoTemperatureSelfTest TemperatureSelfTest { get; internal set; }
            public CoMoRSSISelfTestSelfTest RSSISelfTestSelfTest { get; internal set; }
        }

        /// <summary>
        /// WirelessHART chip result: a health word plus version and identity fields, with the
        /// serial and build numbers kept as byte arrays.
        /// </summary>
        public class CoMoWHChipSelfTest
        {
            public WHChipSelfTestHealth Health { get; internal set; }
            public Byte ApiVersion { get; internal set; }
            public byte[] SerialNumber { get; internal set; }
            public Byte HwModel { get; internal set; }
            public Byte HwRevision { get; internal set; }
            public Byte SwMajorRevision { get; internal set; }
            public Byte SwMinorRevision { get; internal set; }
            public Byte SwPatchNumber { get; internal set; }
            public byte[] SwBuildNumber { get; internal set; }
        }

        public class CoMoExFlashSelfTest
        {
            public ExFlashSelfTestHealth Health { get; internal set; }
        }

        public class CoMoRTCSelfTest
        {
            public RTCSelfTestHealth Health { get; internal set; }
            public uint ComoTime { get; internal set; }
        }

        public class CoMoMcuSelfTest
        {
            public McuSelfTestHealth Health { get; internal set; }
            public float MeasureTemperature { get; internal set; }
        }

        /// <summary>
        /// Narrow-band accelerometer statistics per axis: a float RMS alongside Int16 minimum,
        /// maximum and average, repeated for X, Y and Z in that order.
        /// </summary>
        public class CoMoNarrowBandAccSelfTest
        {
            public NarrowBandAccSelfTestHealth Health { get; internal set; }
            public float RmsX { get; internal set; }
            public Int16 MinX { get; internal set; }
            public Int16 MaxX { get; internal set; }
            public Int16 AverageX { get; internal set; }
            public float RmsY { get; internal set; }
            public Int16 MinY { get; internal set; }
            public Int16 MaxY { get; internal set; }
            public Int16 AverageY { get; internal set; }
            public float RmsZ { get; internal set; }
            public Int16 MinZ { get; internal set; }
            public Int16 MaxZ { get; internal set; }
            public Int16 AverageZ { get; internal set; }
        }

        /// <summary>
        /// Wide-band accelerometer result for a single channel, with one RMS, min, max and average
        /// rather than one set per axis.
        /// </summary>
        public class CoMoWideBandAccSelfTest
        {
            public WideBandAccSelfTestHealth Health { get; internal set; }
            public float Rms { get; internal set; }
            public Int16 Min { get; internal set; }
            public Int16 Max { get; internal set; }
            public Int16 Average { get; internal set; }

        }

        /// <summary>
        /// Magnetometer statistics with the same per-axis layout as the narrow-band accelerometer.
        /// </summary>
        public class CoMoMagnetometerSelfTest
        {
            public MagnetometerSelfTestHealth Health { get; internal set; }
            public float RmsX { get; internal set; }
            public Int16 MinX { get; internal set; }
            public Int16 MaxX { get; internal set; }
            public Int16 AverageX { get; internal set; }
            public float RmsY { get; internal set; }
            public Int16 MinY { get; internal set; }
            public Int16 MaxY { get; internal set; }
            public Int16 AverageY { get; internal set; }
            public float RmsZ { get; internal set; }
            public Int16 MinZ { get; internal set; }
            public Int16 MaxZ { get; internal set; }
            public Int16 AverageZ { get; internal set; }
        }

        public class CoMoDigitalMicSelfTest
        {
            public DigitalMicSelfTestHealth Health { get; internal set; }
            public float Rms { get; internal set; }
            public Int16 Min { get; internal set; }
            public Int16 Max { get; internal set; }
            public Int16 Average { get; internal set; }
        }

        public class CoMoTemperatureSelfTest
        {
            public TemperatureSelfTestHealth Health { get; internal set; }
            public float SkinTemperature { get; internal set; }
        }

        /// <summary>
        /// RSSI readings are SByte, so they hold signed dBm values from -128 to 127.
        /// </summary>
        public class CoMoRSSISelfTestSelfTest
        {
            public RSSISelfTestSelfTestHealth Health { get; internal set; }
            public SByte CoMoFetchedRSSIdBm { get; internal set; }
            public SByte CoMoFetchedRSSIChannelIndexdBm { get; internal set; }
        }
        #endregion

        #region HealthStatus
        /// <summary>
        /// Every health class defines only a constructor that takes a UInt16, so none of them has a
        /// parameterless constructor, and creating one always needs a status word. The flags keep
        /// public setters, so only their initial values come from that word.
        /// </summary>
        public class WHChipSelfTestHealth
        {
            /// <summary>
            /// Example: a word with only bits 0 and 2 set gives DeviceConfigNotPresent true,
            /// DeviceNotFound false and DoNetworkDetected true; bits 3 to 15 are not read.
            /// </summary>
            public WHChipSelfTestHealth(UInt16 value)
            {
                DeviceConfigNotPresent = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
                DoNetworkDetected = ByteUtils.GetBit(value, 2);
            }
            public bool DeviceConfigNotPresent { get; set; }
            public bool DeviceNotFound { get; set; }
            public bool DoNetworkDetected { get; set; }
        }

        /// <summary>
        /// External flash health: bit 0 is a communication error, bit 1 device not found and bit 2
        /// the pattern read-back flag.
        /// </summary>
        public class ExFlashSelfTestHealth
        {
            public ExFlashSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
                PatternReadBack = ByteUtils.GetBit(value, 2);
            }
            public bool CommError { get; set; }
            public bool DeviceNotFound { get; set; }
            public bool PatternReadBack { get; set; }
        }

        /// <summary>
        /// RTC health uses the same bit 0 and bit 1 meanings as the flash, with bit 2 as the time
        /// read-back flag.
        /// </summary>
        public class RTCSelfTestHealth
        {
            public RTCSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
                TimeReadBack = ByteUtils.GetBit(value, 2);
            }
            public bool CommError { get; set; }
            public bool DeviceNotFound { get; set; }
            public bool TimeReadBack { get; set; }
        }

        /// <summary>
        /// MCU health maps four bits: 0 and 1 as in the other components, 2 for the code CRC check
        /// and 3 for the RAM check.
        /// </summary>
        public class McuSelfTestHealth
        {
            public McuSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
                VerifyCodeCRCFailed = ByteUtils.GetBit(value, 2);
                VerifyRAMFailed = ByteUtils.GetBit(value, 3);
            }
            public bool CommError { get; set; }
            public bool DeviceNotFound { get; set; }
            public bool VerifyCodeCRCFailed { get; set; }
            public bool VerifyRAMFailed { get; set; }
        }

        /// <summary>
        /// The narrow-band accelerometer maps the most bits of any health class, indexes 0 to 9.
        /// </summary>
        public class NarrowBandAccSelfTestHealth
        {
            /// <summary>
            /// Bits 4 to 6 are the positive self-test failures for X, Y and Z, and bits 7 to 9 the
            /// negative ones; for example, bits 5 and 8 both set mean Y failed in both directions.
            /// </summary>
            public NarrowBandAccSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
                VerifyCodeCRC = ByteUtils.GetBit(value, 2);
                VerifyRAM = ByteUtils.GetBit(value, 3);
                XAxisPosSTFail = ByteUtils.GetBit(value, 4);
                YAxisPosSTFail = ByteUtils.GetBit(value, 5);
                ZAxisPosSTFail = ByteUtils.GetBit(value, 6);
                XAxisNegSTFail = ByteUtils.GetBit(value, 7);
                YAxisNegSTFail = ByteUtils.GetBit(value, 8);
                ZAxisNegSTFail = ByteUtils.GetBit(value, 9);
            }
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
        /// Wide-band accelerometer health reads only bits 0 and 1, so a word such as 0x0004 yields
        /// both flags false.
        /// </summary>
        public class WideBandAccSelfTestHealth
        {
            public WideBandAccSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
            }
            public bool CommError { get; set; }
            public bool DeviceNotFound { get; set; }
        }

        /// <summary>
        /// Magnetometer health has one self-test failure bit per axis, at indexes 2, 3 and 4, with
        /// no positive or negative split.
        /// </summary>
        public class MagnetometerSelfTestHealth
        {
            public MagnetometerSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
                XAxisSTFail = ByteUtils.GetBit(value, 2);
                YAxisSTFail = ByteUtils.GetBit(value, 3);
                ZAxisSTFail = ByteUtils.GetBit(value, 4);
            }
            public bool CommError { get; set; }
            public bool DeviceNotFound { get; set; }
            public bool XAxisSTFail { get; set; }
            public bool YAxisSTFail { get; set; }
            public bool ZAxisSTFail { get; set; }
        }

        /// <summary>
        /// Digital microphone health reads only the communication-error and device-not-found bits,
        /// 0 and 1.
        /// </summary>
        public class DigitalMicSelfTestHealth
        {
            public DigitalMicSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
            }
            public bool CommError { get; set; }
            public bool DeviceNotFound { get; set; }
        }

        /// <summary>
        /// Temperature health reads only bits 0 and 1, the same as the microphone.
        /// </summary>
        public class TemperatureSelfTestHealth
        {
            public TemperatureSelfTestHealth(UInt16 value)
            {
                CommError = ByteUtils.GetBit(value, 0);
                DeviceNotFound = ByteUtils.GetBit(value, 1);
            }
            public bool CommError { get; set; }
            public bool DeviceNotFound { get; set; }
        }
        /// <summary>
        /// RSSI health reads only bit 0, set when RSSI data collection failed; the other fifteen
        /// bits are ignored.
        /// </summary>
        public class RSSISelfTestSelfTestHealth
        {
            public RSSISelfTestSelfTestHealth(UInt16 value)
            {
                RssiDataCollectionFailed = ByteUtils.GetBit(value, 0);
            }
            public bool RssiDataCollectionFailed { get; set; }
        }
        #endregion
    }
}
