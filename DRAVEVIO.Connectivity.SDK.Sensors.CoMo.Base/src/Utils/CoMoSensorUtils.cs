/*
 * Validates and normalises raw-data stream requests for CoMo sensors. It also computes a CRC-16
 * frame checksum, estimates response sizes from sample counts and builds calibration objects.
 * TryParseParameterizedRequest fans out to one TryParse method per sensor block. Each block method
 * pairs its nullable values with a Validate predicate, checks them in ValidateParameters, and on
 * success copies the values into a fresh request with defaults filled in. Any failing block makes
 * the whole parse return false with a null result. A missing block is not a failure; it stays null
 * in the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils
{
    internal static class CoMoSensorUtils
    {
        /// <summary>
        /// Computes a reflected CRC-16 using polynomial 0x8408 (0x1021 bit-reversed) with initial
        /// value 0xFFFF. Each byte is fed in least-significant bit first. The result is inverted
        /// and then byte-swapped. A null array throws at data.Length.
        /// </summary>
        public static ushort ComputeChecksum(byte[] data)
        {
            // Empty input would also give 0 through the full path: 0xFFFF inverts to 0x0000 in the
            // low 16 bits, and swapping keeps it 0.
            if (data.Length == 0)
            {
                return 0;
            }

            const int crcPoly = 0x8408;
            const int crc16Mask = 0xFFFF;
            var crc = crc16Mask;
            int index;

            foreach (var b in data)
            {
                var j = 0;

                // index starts as the byte and shifts right each round, so index & 1 walks the
                // data bits from bit 0 to bit 7.
                for (index = b & 0xFF;
                    j < 8;
                    index >>= 1, j++)
                {
                    // When the CRC's low bit differs from the current data bit, the shifted CRC is
                    // XORed with the polynomial; otherwise it is only shifted.
                    if (((crc & 1) ^ (index & 1)) != 0)
                    {
                        crc = (crc >> 1) ^ crcPoly;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }

            // ~ on an int sets the upper 16 bits too; the final mask discards them.
            crc = ~crc;
            // Swaps the two low bytes. For example, 0x12AB becomes 0xAB12 after masking, so the
            // high byte of the result is the low byte of the inverted CRC.
            crc = (crc << 8) | ((crc >> 8) & 0xFF);
            return (ushort)(crc & crc16Mask);
        }

        /// <summary>
        /// Recomputes the checksum over the whole array and compares it with the expected value.
        /// Any byte order the caller uses for expectedChecksum must match the swap done in
        /// ComputeChecksum.
        /// </summary>
        public static bool ValidateChecksum(byte[] bytes, ushort expectedChecksum)
        {
            return ComputeChecksum(bytes) == expectedChecksum;
        }

        /// <summary>
        /// Returns the 16-byte digest as 32 uppercase hex characters, two per byte from the "X2"
        /// format. A null input throws in Encoding.GetBytes.
        /// </summary>
        public static string CalculateSha1Hash(string input)
        {
            // Use input string to calculate MD5 hash
            using (var md5 = MD5.Create())
            {
                var inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
                var hashBytes = md5.ComputeHash(inputBytes);

                // Convert the byte array to hexadecimal string
                var sb = new System.Text.StringBuilder();
                for (var i = 0; i < hashBytes.Length; i++)
                {
                    sb.Append(hashBytes[i].ToString("X2"));
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Cycles the referenced counter through 0, 1, 2, 3 and back to 0, so 3 becomes 0. C# %
        /// keeps the sign of the dividend, so a negative start such as -2 yields -1, not a value in
        /// range.
        /// </summary>
        public static void IncrementSequenceNumber(this ref int currentSequenceNumber)
        {
            currentSequenceNumber = (currentSequenceNumber + 1) % 4;
        }

        /// <summary>
        /// Sums an estimated byte count for each present block: 6 bytes per accelerometer or
        /// magnetometer sample, 2 per ADC or microphone sample, plus 32 per block. For example, 100
        /// accelerometer samples and 50 microphone samples give 632 + 132 = 764. The hardware-sync
        /// block adds nothing.
        /// </summary>
        public static int GetSimultaneousRawDataSize(CoMoRawDataSimultaneousRequest request)
        {
            // ?? binds looser than + and *, so a null request, block or SampleCount makes the
            // whole term null and then 0. A block without a count adds no 32-byte overhead.
            var accelerometerRequestSize = request?.AccelerometerRequest?.SampleCount * 6 + 32 ?? 0;
            var magnetometerRequestSize = request?.MagnetometerRequest?.SampleCount * 6 + 32 ?? 0;
            var adcRequestSize = request?.ADCRequest?.SampleCount * 2 + 32 ?? 0;
            var microphoneRequestSize = request?.MicrophoneRequest?.SampleCount * 2 + 32 ?? 0;

            return (int)(accelerometerRequestSize + magnetometerRequestSize + adcRequestSize + microphoneRequestSize);
        }

        // Parametrized simultaneous stream validation
        internal static bool TryParseParameterizedRequest(CoMoRawDataRequest parameters, out CoMoRawDataRequest parsedRequest)
        {
            // The result is a fresh object holding only Accelerometer2Request and
            // SimultaneousRequest. Other properties of the incoming request are not carried over.
            parsedRequest = new CoMoRawDataRequest();

            if (parameters == null)
            {
                parsedRequest = null;
                return false;
            }

            // Both parsers run before the results are checked, because array initialisation does
            // not short-circuit. A failed first block therefore does not stop the second from
            // being parsed.
            var parameterResults = new[]
            {
                TryParseAccelerometerRequest(parameters.Accelerometer2Request, out CoMoRawDataAccRequest parsedAcc2Request),
                TryParseSimultaneousRequest(parameters.SimultaneousRequest, out CoMoRawDataSimultaneousRequest parsedStreamRequest)
            };

            if (parameterResults.All(cond => cond))
            {
                parsedRequest.Accelerometer2Request = parsedAcc2Request;
                parsedRequest.SimultaneousRequest = parsedStreamRequest;
            }
            else
            {
                parsedRequest = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Null means the caller asked for no simultaneous stream. It succeeds with a null output
        /// so the outer parse can still pass.
        /// </summary>
        private static bool TryParseSimultaneousRequest(CoMoRawDataSimultaneousRequest simultaneousRequest, out CoMoRawDataSimultaneousRequest parsedSimultaneousRequest)
        {
            if (simultaneousRequest == null)
            {
                parsedSimultaneousRequest = null;
                return true;
            }

            // All five block parsers run. Each null block comes back as null with true, so a
            // request with only a microphone block yields a result whose other four blocks are
            // null.
            var parameterResults = new[]
            {
                TryParseAccelerometerRequest(simultaneousRequest.AccelerometerRequest, out CoMoRawDataAccRequest parsedAccelerometerRequest),
                TryParseMagnetometerRequest(simultaneousRequest.MagnetometerRequest, out CoMoRawDataMagRequest parsedMagnetometerRequest),
                TryParseADCRequest(simultaneousRequest.ADCRequest, out CoMoRawDataADCRequest parsedADCRequest),
                TryParseMicrophoneRequest(simultaneousRequest.MicrophoneRequest, out CoMoRawDataMicRequest parsedMicRequest),
                TryParseHwSyncRequest(simultaneousRequest.HwSyncBatteryReadRequest, out CoMoHwSyncBatteryReadRequest parsedHwSyncBatteryReadRequest)
            };

            if (parameterResults.All(cond => cond))
            {
                parsedSimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = parsedAccelerometerRequest,
                    MagnetometerRequest = parsedMagnetometerRequest,
                    ADCRequest = parsedADCRequest,
                    MicrophoneRequest = parsedMicRequest,
                    HwSyncBatteryReadRequest = parsedHwSyncBatteryReadRequest
                };
            }
            else
            {
                parsedSimultaneousRequest = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Every field here is optional. After validation, missing HwSync, BatteryRead or StartTime
        /// become the default of their type through GetValueOrDefault.
        /// </summary>
        private static bool TryParseHwSyncRequest(CoMoHwSyncBatteryReadRequest request, out CoMoHwSyncBatteryReadRequest parsedRequest)
        {
            if (request == null)
            {
                parsedRequest = null;
                return true;
            }
            // HwSync and BatteryRead must be exactly 0 or 1 when given. StartTime must lie within
            // 0 to 60000 inclusive.
            var validationPairs = new (Func<float, bool> func, float? value, bool isRequired)[]
            {
                (ValidateStreamHwSync, request?.HwSync, false),
                (ValidateStreamBatteryRead, request?.BatteryRead, false),
                (ValidateStreamStartTime, request?.StartTime, false)
            };

            var parseResult = ValidateParameters(validationPairs);

            if (parseResult)
            {
                parsedRequest = new CoMoHwSyncBatteryReadRequest
                {
                    HwSync = request.HwSync.GetValueOrDefault(),
                    BatteryRead = request.BatteryRead.GetValueOrDefault(),
                    StartTime = request.StartTime.GetValueOrDefault()
                };

                return true;
            }

            parsedRequest = null;
            return false;
        }

        /// <summary>
        /// SamplingRate and SampleCount are required. Range is optional and becomes 16 when
        /// omitted; for example, {SamplingRate 104, SampleCount 1000} parses to the same values
        /// plus Range 16.
        /// </summary>
        private static bool TryParseAccelerometerRequest(CoMoRawDataAccRequest request, out CoMoRawDataAccRequest parsedRequest)
        {
            if (request == null)
            {
                parsedRequest = null;
                return true;
            }

            // Sampling rate must equal one entry of the fixed rate table exactly, because the
            // comparison is float equality. Sample count may be 0 through 8192. Range may be 2, 4,
            // 8 or 16.
            var validationPairs = new (Func<float, bool> func, float? value, bool isRequired)[]
            {
                (ValidateAccelerometerSamplingRate, request?.SamplingRate, true),
                (ValidateAccelerometerSampleCount, request?.SampleCount, true),
                (ValidateAccelerometerRange, request?.Range, false)
            };

            var parseResult = ValidateParameters(validationPairs);

            if (parseResult)
            {
                parsedRequest = new CoMoRawDataAccRequest
                {
                    SamplingRate = request.SamplingRate,
                    SampleCount = (uint?)request.SampleCount,
                    Range = request.Range ?? 16f
                };

                return true;
            }

            parsedRequest = null;
            return false;
        }

        /// <summary>
        /// SamplingRate and SampleCount are required. Every filter and clock field is optional and
        /// falls back to the defaults set in the object below.
        /// </summary>
        private static bool TryParseMicrophoneRequest(CoMoRawDataMicRequest request, out CoMoRawDataMicRequest parsedRequest)
        {
            if (request == null)
            {
                parsedRequest = null;
                return true;
            }

            // The PdmClk enum is converted to float so it fits the shared predicate signature;
            // ValidateMicrophonePDMClkDivider casts it back to byte.
            var validationPairs = new (Func<float, bool> func, float? value, bool isRequired)[]
            {
                (ValidateMicrophoneSamplingRate, request?.SamplingRate, true),
                (ValidateMicrophoneSampleCount, request?.SampleCount, true),
                (ValidateMicrophoneCicStages, request?.CicStages, false),
                (ValidateMicrophoneCutoffFrequency, request?.CutoffFrequency, false),
                (ValidateMicrophoneDecimationRate, request?.DecimationRate, false),
                (ValidateMicrophoneFilterOrder, request?.FilterOrder, false),
                (ValidateMicrophoneOverSamplingInterval, request?.OverSamplingInterval, false),
                (ValidateMicrophonePDMClkDivider, (float?)request?.PdmClk, false)
            };

            var parseResult = ValidateParameters(validationPairs);

            if (parseResult)
            {
                // Defaults: 4 CIC stages, 80000 cutoff frequency, decimation rate 8, filter order
                // 4, oversampling interval 8 and clock Pdm32MDiv11. An explicit value that passed
                // validation always wins over its default.
                parsedRequest = new CoMoRawDataMicRequest
                {
                    SamplingRate = request.SamplingRate,
                    SampleCount = (uint?)request.SampleCount,
                    CicStages = request.CicStages ?? (byte)4,
                    CutoffFrequency = request.CutoffFrequency ?? 80000f,
                    DecimationRate = request.DecimationRate ?? (byte)8,
                    FilterOrder = request.FilterOrder ?? (byte)4,
                    OverSamplingInterval = request.OverSamplingInterval ?? (byte)8,
                    PdmClk = request.PdmClk ?? CoMoPdmClk.Pdm32MDiv11
                };

                return true;
            }

            parsedRequest = null;
            return false;
        }

        /// <summary>
        /// SamplingRate and SampleCount are required. Omitted Boost, Dither and PreDiv become 2, 3
        /// and 1. Omitted Channels, Gain and SNR take their type's default through
        /// GetValueOrDefault.
        /// </summary>
        private static bool TryParseADCRequest(CoMoRawDataADCRequest request, out CoMoRawDataADCRequest parsedRequest)
        {
            if (request == null)
            {
                parsedRequest = null;
                return true;
            }

            var validationPairs = new (Func<float, bool> func, float? value, bool isRequired)[]
            {
                (ValidateADCSamplingRate, request?.SamplingRate, true),
                (ValidateADCSampleCount, request?.SampleCount, true),
                (ValidateADCBoost, request?.Boost, false),
                (ValidateADCChannels, request?.Channels, false),
                (ValidateADCDither, request?.Dither, false),
                (ValidateADCGain, request?.Gain, false),
                (ValidateADCPreDiv, request?.PreDiv, false),
                (ValidateADCSNR, request?.SNR, false)
            };

            var parseResult = ValidateParameters(validationPairs);

            if (parseResult)
            {
                parsedRequest = new CoMoRawDataADCRequest
                {
                    SamplingRate = request.SamplingRate,
                    SampleCount = (uint?)request.SampleCount,
                    Boost = request.Boost ?? (byte)2,
                    Channels = request.Channels.GetValueOrDefault(),
                    Dither = request.Dither ?? (byte)3,
                    Gain = request.Gain.GetValueOrDefault(),
                    PreDiv = request.PreDiv ?? (byte)1,
                    SNR = request.SNR.GetValueOrDefault()
                };

                return true;
            }

            parsedRequest = null;
            return false;
        }

        /// <summary>
        /// SamplingRate and SampleCount are required. Range becomes 4 when omitted, and must
        /// otherwise be 4, 8, 12 or 16.
        /// </summary>
        private static bool TryParseMagnetometerRequest(CoMoRawDataMagRequest request, out CoMoRawDataMagRequest parsedRequest)
        {
            if (request == null)
            {
                parsedRequest = null;
                return true;
            }

            var validationPairs = new (Func<float, bool> func, float? value, bool isRequired)[]
            {
                (ValidateMagnetometerSamplingRate, request?.SamplingRate, true),
                (ValidateMagnetometerSampleCount, request?.SampleCount, true),
                (ValidateMagnetometerRange, request?.Range, false)
            };

            var parseResult = ValidateParameters(validationPairs);

            if (parseResult)
            {
                parsedRequest = new CoMoRawDataMagRequest
                {
                    SamplingRate = request.SamplingRate,
                    SampleCount = (uint?)request.SampleCount,
                    Range = request.Range ?? 4f
                };

                return true;
            }

            parsedRequest = null;
            return false;
        }

        /// <summary>
        /// Only the Z axis carries the stored MEMS constant; X and Y are fixed at 1. A null data
        /// argument throws when the constant is read.
        /// </summary>
        public static CoMoCalibrationMEMSOffset BuildMEMSAccelerometerOffset(CoMoCalibrationData data)
        {
            return new CoMoCalibrationMEMSOffset
            {
                AxisCode = AxisCode.Z,
                CalibrationData = new CoMoCalibrationConstantData()
                {
                    CalibrationConstantX = 1,
                    CalibrationConstantY = 1,
                    CalibrationConstantZ = data.MEMSAccelerometerConstant
                }
            };
        }

        /// <summary>
        /// Scales the value only when moving from a base firmware below 5.7.0 to a current one at
        /// or above 5.7.0. For example, 2.0 with base 5.6.0 and current 5.7.1 becomes about 1.8109.
        /// Every other pairing, including a move back below 5.7.0, returns the value unchanged.
        /// </summary>
        public static float ConvertBatteryVoltageConstant(float value, string baseFirmwareVersion, string currentFirmwareVersion)
        {
            if (baseFirmwareVersion.ToVersion() < "5.7.0".ToVersion() &&
                currentFirmwareVersion.ToVersion() >= "5.7.0".ToVersion())
            {
                value *= 0.90547264f;
            }

            return value;
        }

        /// <summary>
        /// Wraps the calibration data with the firmware version so the receiver knows which version
        /// the data was written for. Neither argument is checked here.
        /// </summary>
        public static CoMoCalibrationWriteRequest BuildCalibrationWriteRequest(CoMoCalibrationData data, string currentFirmwareVersion)
        {
            return new CoMoCalibrationWriteRequest
            {
                CalibrationData = data,
                FirmwareVersion = currentFirmwareVersion
            };
        }

        /// <summary>
        /// Uses the same formula as the accelerometer term in GetSimultaneousRawDataSize: 1000
        /// samples give 1000 × 6 + 32 = 6032. A null request or missing count gives 0.
        /// </summary>
        public static int GetAccelerometerRawDataSize(CoMoRawDataAccRequest request)
        {            
            if (request == null || !request.SampleCount.HasValue) return 0;
            return (int)request.SampleCount.Value * 6 + 32;
        }

        /// <summary>
        /// Takes at most the first two bytes, fewer if the array is shorter, and formats them with
        /// ByteArrayToString.
        /// </summary>
        public static string GetManufacturerId(this byte[] manufacturerData)
        {
            var manId = manufacturerData != null ? manufacturerData.Take(2).ToArray() : null;
            return manId.ByteArrayToString();
        }

        /// <summary>
        /// A required entry passes only if its value is present and its predicate accepts it. An
        /// optional entry passes when absent or when its predicate accepts it. All() evaluates
        /// entries in order, stops at the first failure, and returns true for an empty array.
        /// </summary>
        private static bool ValidateParameters(params (Func<float, bool> func, float? value, bool isRequired)[] validatonPairs)
        {
            return validatonPairs.All(p => p.isRequired
                ? p.value.HasValue && p.func(p.value.Value)
                : !p.value.HasValue || p.func(p.value.Value));
        }

        private static bool ValidateAccelerometerSamplingRate(float samplingRate)
        {
            float[] ascendingSamplingRate = {
                12.5f,
                26f,
                52f,
                104f,
                208f,
                416f,
                833f,
                1660f,
                3330f,
                6660f
            };

            return ascendingSamplingRate.Contains(samplingRate);
        }

        /// <summary>
        /// Zero is accepted here, unlike the microphone count, which starts at 1.
        /// </summary>
        private static bool ValidateAccelerometerSampleCount(float sampleCount)
        {
            return sampleCount >= 0f && sampleCount <= 8192f;
        }

        private static bool ValidateAccelerometerRange(float range)
        {
            float[] ranges = {
                2f,
                4f,
                8f,
                16f
            };

            return ranges.Contains(range);
        }

        private static bool ValidateMagnetometerSamplingRate(float samplingRate)
        {
            float[] ascendingSamplingRate = {
                0.625f,
                1.25f,
                2.5f,
                5f,
                10f,
                20f,
                40f,
                80f,
                155f,
                300f,
                560f,
                1000f
            };

            return ascendingSamplingRate.Contains(samplingRate);
        }

        private static bool ValidateMagnetometerSampleCount(float sampleCount)
        {
            return sampleCount >= 0f && sampleCount <= 4096f;
        }

        private static bool ValidateMagnetometerRange(float range)
        {
            float[] ranges = {
                4f,
                8f,
                12f,
                16f
            };

            return ranges.Contains(range);
        }

        private static bool ValidateADCSamplingRate(float samplingRate)
        {
            float[] ascendingSamplingRate = {
                32f,
                64f,
                128f,
                256f,
                512f,
                1024f,
                2048f,
                4096f
            };

            return ascendingSamplingRate.Contains(samplingRate);
        }

        private static bool ValidateADCSampleCount(float sampleCount)
        {
            return sampleCount >= 0f && sampleCount <= 8192f;
        }

        private static bool ValidateADCBoost(float boost)
        {
            return boost >= 0f && boost <= 3f;
        }

        private static bool ValidateADCChannels(float channels)
        {
            return channels >= 0f && channels <= 1f;
        }

        private static bool ValidateADCDither(float dither)
        {
            return dither >= 0f && dither <= 3f;
        }

        private static bool ValidateADCGain(float gain)
        {
            return gain >= 0f && gain <= 5f;
        }

        private static bool ValidateADCPreDiv(float preDiv)
        {
            return preDiv >= 0f && preDiv <= 3f;
        }

        /// <summary>
        /// Only the exact values 0 and 2 are accepted; 1 fails.
        /// </summary>
        private static bool ValidateADCSNR(float snr)
        {
            return snr == 0f || snr == 2f;
        }

        private static bool ValidateStreamStartTime(float startTime)
        {
            return startTime >= 0f && startTime <= 60000f;
        }

        private static bool ValidateStreamHwSync(float hwSync)
        {
            return hwSync == 0f || hwSync == 1f;
        }

        private static bool ValidateStreamBatteryRead(float batteryRead)
        {
            return batteryRead == 0f || batteryRead == 1f;
        }

        /// <summary>
        /// The comparison is exact float equality, so a caller must pass the same float literal as
        /// listed. A value like 2.90909 that differs in its last bits fails.
        /// </summary>
        private static bool ValidateMicrophoneSamplingRate(float samplingRate)
        {
            float[] ascendingSamplingRate = {
                4f,
                3.2f,
                2.909091f,
                2.1333332f,
                2f,
                1.5238096f,
                1.3913043f,
                1.0666667f,
                1.0322582f,
                1f,
                0.7619048f,
                0.5079365f,
                0.256f
            };

            return ascendingSamplingRate.Contains(samplingRate);
        }

        private static bool ValidateMicrophoneSampleCount(float sampleCount)
        {
            return sampleCount >= 1f && sampleCount <= 8192f;
        }

        private static bool ValidateMicrophoneOverSamplingInterval(float interval)
        {
            return interval >= 1f && interval <= 16f;
        }

        /// <summary>
        /// Needs an even value of at least 4 and sets no upper bound. For example, 4 and 6 pass,
        /// while 5 and 2 fail. A fractional value such as 4.5 fails because float % 2 leaves a
        /// remainder.
        /// </summary>
        private static bool ValidateMicrophoneDecimationRate(float decimationRate)
        {
            return decimationRate >= 4f && decimationRate % 2 == 0;
        }

        /// <summary>
        /// Accepts only the even values 0, 2, 4, 6, 8 and 10.
        /// </summary>
        private static bool ValidateMicrophoneFilterOrder(float filterOrder)
        {
            return filterOrder >= 0f && filterOrder % 2 == 0 && filterOrder <= 10f;
        }

        private static bool ValidateMicrophoneCutoffFrequency(float cutoffFrequency)
        {
            return cutoffFrequency >= 0f;
        }

        private static bool ValidateMicrophoneCicStages(float cicStages)
        {
            return cicStages >= 1f && cicStages <= 5f;
        }

        /// <summary>
        /// The float is cast to byte before the enum lookup, so a fractional value such as 3.7 is
        /// tested as 3. The value passes only if that byte matches a defined CoMoPdmClk member.
        /// </summary>
        private static bool ValidateMicrophonePDMClkDivider(float pdmClkDivider)
        {
            return Enum.IsDefined(typeof(CoMoPdmClk), (byte)pdmClkDivider);
        }
    }
}
