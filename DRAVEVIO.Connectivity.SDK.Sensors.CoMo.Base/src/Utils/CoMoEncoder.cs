/*
 * Builds request payloads with a BinaryWriterExt, one method for each request type. The
 * configuration records get a checksum appended that covers every byte written before it. The
 * simultaneous raw-data request writes one block per sensor in a fixed order, writing zeros for
 * any sensor left out. It adds the sync block only for newer firmware. The class also supplies the
 * raw-data request that is used when a caller gives none.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    /// <summary>
    /// Encodes request payloads, little-endian; each layout mirrors its CoMoDecoder counterpart.
    /// </summary>
    internal static class CoMoEncoder
    {
        internal static byte[] EncodeCalibrationOffset(float offset)
        {
            // Each method copies the bytes out with ToArray before the writer is disposed.
            using (var w = new BinaryWriterExt())
            {
                w.Write(offset);
                return w.ToArray();
            }
        }

        /// <summary>
        /// The axis code, then the X, Y and Z constants.
        /// </summary>
        internal static byte[] EncodeCalibrationOffset(CoMoCalibrationMEMSOffset offset)
        {
            using (var w = new BinaryWriterExt())
            {
                w.Write((byte)offset.AxisCode);
                // An unset constant is written as 0, so the payload length stays the same.
                w.Write(offset.CalibrationData.CalibrationConstantX.GetValueOrDefault());
                w.Write(offset.CalibrationData.CalibrationConstantY.GetValueOrDefault());
                w.Write(offset.CalibrationData.CalibrationConstantZ.GetValueOrDefault());
                return w.ToArray();
            }
        }

        /// <summary>
        /// The tag fields, then a checksum over them.
        /// </summary>
        internal static byte[] EncodeSensorConfig(CoMoTagConfig config)
        {
            using (var w = new BinaryWriterExt())
            {
                WriteTagConfig(w, config);
                return AppendChecksum(w);
            }
        }

        /// <summary>
        /// The thresholds and sampling frequencies come before the shared tag fields, so this
        /// layout is the basic tag layout with a prefix; the checksum covers both parts.
        /// </summary>
        internal static byte[] EncodeExtendedSensorConfig(CoMoExtendedTagConfig config)
        {
            using (var w = new BinaryWriterExt())
            {
                w.Write(config.RmsThrshldX);
                w.Write(config.RmsThrshldY);
                w.Write(config.RmsThrshldZ);
                w.Write(config.AccSampFreq);
                w.Write(config.MagSampFreq);
                WriteTagConfig(w, config);
                return AppendChecksum(w);
            }
        }

        /// <summary>
        /// Unlike the configuration records, this payload carries no checksum.
        /// </summary>
        internal static byte[] EncodeRtcConfig(ComoRtcConfig config)
        {
            using (var w = new BinaryWriterExt())
            {
                w.Write(config.EpochTime);
                w.Write(config.MicroSeconds);
                w.Write(config.Status);
                return w.ToArray();
            }
        }

        /// <summary>
        /// Each entry's average current and time, then the initial charge and the leakage.
        /// </summary>
        internal static byte[] EncodeBatteryMatrixConfig(CoMoBatteryMatrixConfig config)
        {
            using (var w = new BinaryWriterExt())
            {
                // No entry count is written; the number of entries shows only in the payload
                // length.
                foreach (var entry in config.BatteryMonitoringList)
                {
                    w.Write(entry.AvgCurrentAmps);
                    w.Write(entry.TimeMS);
                }
                w.Write(config.BatteryInitalChargeAh);
                w.Write(config.BatteryLeakageAt25DegAh);
                return AppendChecksum(w);
            }
        }

        internal static byte[] EncodeAccelerometerRequest(CoMoRawDataAccRequest request)
        {
            using (var w = new BinaryWriterExt())
            {
                WriteAccelerometer(w, request);
                return w.ToArray();
            }
        }

        /// <summary>
        /// One block a sensor in a fixed order (a sensor left out has a zero sample count); the
        /// start-time and sync block follows from firmware 5.4.1.
        /// </summary>
        internal static byte[] EncodeSimultaneousDataFetchRequest(CoMoRawDataSimultaneousRequest request, string firmwareVersion)
        {
            using (var w = new BinaryWriterExt())
            {
                WriteAccelerometer(w, request.AccelerometerRequest);

                var mag = request.MagnetometerRequest;
                // A missing sensor request writes zeros, so every later block keeps its position.
                w.Write(mag?.SamplingRate ?? 0f);
                w.Write(mag?.SampleCount ?? 0u);
                w.Write(mag?.Range ?? 0f);

                var adc = request.ADCRequest;
                w.Write(adc?.SamplingRate ?? 0f);
                w.Write(adc?.SampleCount ?? 0u);
                // The six settings are written as one array, in this order.
                w.Write(new[] { adc?.SNR ?? 0, adc?.Boost ?? 0, adc?.Dither ?? 0, adc?.Gain ?? 0, adc?.PreDiv ?? 0, adc?.Channels ?? 0 });

                var mic = request.MicrophoneRequest;
                w.Write(mic?.SamplingRate ?? 0f);
                w.Write(mic?.SampleCount ?? 0u);
                w.Write(new[] { mic?.OverSamplingInterval ?? 0, mic?.DecimationRate ?? 0, mic?.CicStages ?? 0, mic?.FilterOrder ?? 0 });
                w.Write(mic?.CutoffFrequency ?? 0f);
                // The PDM clock is written as a single byte.
                w.Write((byte)(mic?.PdmClk ?? 0));

                // Older firmware gets a payload without the three sync fields; newer firmware
                // always gets them, zeros when no sync request is given.
                if (firmwareVersion.ToVersion() >= FirmwareVersions.Firmware5_4_1.ToVersion())
                {
                    var sync = request.HwSyncBatteryReadRequest;
                    w.Write(sync?.HwSync ?? 0f);
                    w.Write(sync?.BatteryRead ?? 0f);
                    w.Write(sync?.StartTime ?? 0f);
                }
                return w.ToArray();
            }
        }

        private static void WriteAccelerometer(BinaryWriterExt w, CoMoRawDataAccRequest request)
        {
            // A null request writes zero rate, zero sample count and zero range, which keeps the
            // accelerometer block present in the simultaneous request.
            w.Write(request?.SamplingRate ?? 0f);
            w.Write(request?.SampleCount ?? 0u);
            w.Write(request?.Range ?? 0f);
        }

        private static void WriteTagConfig(BinaryWriterExt w, CoMoTagConfig config)
        {
            w.Write(config.BleFastAdvInterval);
            w.Write(config.BleFastAdvDuration);
            w.Write(config.BleSlowAdvInterval);
            w.Write(config.BleSlowAdvDuration);
            w.Write(config.BleOffDuration);
            w.Write(config.TrendInterval);
        }

        /// <summary>
        /// The checksum is computed over everything written so far and then appended, so it does
        /// not cover itself.
        /// </summary>
        private static byte[] AppendChecksum(BinaryWriterExt w)
        {
            w.Write(CoMoSensorUtils.ComputeChecksum(w.ToArray()));
            return w.ToArray();
        }

        /// <summary>
        /// The raw data read when the caller gives no request: 8192 samples of each accelerometer.
        /// </summary>
        internal static CoMoRawDataRequest BuildDefaultRawDataRequest()
        {
            // The first accelerometer runs at 1660 with range 4 inside the simultaneous request,
            // and the second runs at 6660 with range 16. The sync block is written from an empty
            // request object instead of the null fallback.
            return new CoMoRawDataRequest
            {
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = new CoMoRawDataAccRequest { SamplingRate = 1660, SampleCount = 8192, Range = 4 },
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest()
                },
                Accelerometer2Request = new CoMoRawDataAccRequest { SamplingRate = 6660, SampleCount = 8192, Range = 16 }
            };
        }
    }
}
