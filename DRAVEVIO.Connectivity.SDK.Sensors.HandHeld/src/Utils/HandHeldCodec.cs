/*
 * Converts between hand-held records and models: the nameplate both ways, and the state frame and
 * measurement record inward only. Each multi-field record ends in a two-byte checksum that Crc
 * computes over the bytes before it. Encoding appends that checksum; decoding reads the fields
 * first and then has VerifyCrc check it, so a mismatch throws before any model is returned. The
 * order of the initializers fixes the byte layout, because C# evaluates them top to bottom.
 */
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils
{
    /// <summary>
    /// Encodes and decodes the records laid out at HandHeldParameters; the read order is the
    /// layout.
    /// </summary>
    internal static class HandHeldCodec
    {
        internal static byte[] EncodeNameplate(HandHeldNameplate nameplate)
        {
            using (var writer = new BinaryWriterExt())
            {
                // Order must match DecodeNameplate's reads: voltage, current, speed, power, line
                // frequency.
                foreach (var value in new[] { nameplate.Voltage, nameplate.Current, nameplate.Speed, nameplate.Power, nameplate.LineFrequency })
                    writer.Write(value);
                // At this point ToArray holds only the five values, so the checksum covers exactly
                // the bytes before it; the second ToArray then includes it.
                writer.Write(Crc(writer.ToArray()));
                return writer.ToArray();
            }
        }

        internal static HandHeldNameplate DecodeNameplate(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                var nameplate = new HandHeldNameplate
                {
                    Voltage = reader.ReadSingle(),
                    Current = reader.ReadSingle(),
                    Speed = reader.ReadSingle(),
                    Power = reader.ReadSingle(),
                    LineFrequency = reader.ReadSingle()
                };
                // Runs after the five reads, so the reader sits at the stored checksum; on a
                // mismatch it throws and the built nameplate is dropped.
                VerifyCrc(reader);
                return nameplate;
            }
        }

        internal static HandHeldSensorState DecodeState(byte[] data)
        {
            // Needs at least three bytes, or indexing throws IndexOutOfRangeException; the casts
            // do no range checks, so an unknown number becomes an unnamed enum value.
            return new HandHeldSensorState { State = (ShowOffState)data[0], Error = (ErrorState)data[1], Warning = (WarningCode)data[2] };
        }

        internal static HandHeldMeasurement DecodeMeasurement(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                // The timestamp leads the record but is kept only inside RawData, not as a
                // measurement value.
                var timestamp = reader.ReadUInt32();
                // Each call reads the next two-byte half and widens it to float.
                float Next() => (float)reader.ReadHalf();
                // Wire order is 29 halves (58 bytes) after the timestamp, then four quality bytes,
                // so 66 bytes precede the checksum. This differs from the declaration order in
                // HandHeldMeasurement.
                var measurement = new HandHeldMeasurement
                {
                    TemperatureDE = Next(),
                    TemperatureNDE = Next(),
                    OverallVibration = Next(),
                    RMSVelocityXM1 = Next(),
                    RMSVelocityYM1 = Next(),
                    RMSVelocityZM1 = Next(),
                    RMSVelocityXM2 = Next(),
                    RMSVelocityYM2 = Next(),
                    RMSVelocityZM2 = Next(),
                    RMSAccelerationXM1 = Next(),
                    RMSAccelerationYM1 = Next(),
                    RMSAccelerationZM1 = Next(),
                    RMSAccelerationXM2 = Next(),
                    RMSAccelerationYM2 = Next(),
                    RMSAccelerationZM2 = Next(),
                    LineFrequencyM0 = Next(),
                    LineFrequencyM1 = Next(),
                    LineFrequencyM2 = Next(),
                    RunningSpeedM0 = Next(),
                    RunningSpeedM1 = Next(),
                    RunningSpeedM2 = Next(),
                    AccelerationHorizontalM1 = Next(),
                    AccelerationHorizontalM2 = Next(),
                    VelocityHorizontalM1 = Next(),
                    VelocityHorizontalM2 = Next(),
                    HighFrequencyRmsM1 = Next(),
                    HighFrequencyRmsM2 = Next(),
                    HighFrequencyCrestFactorM1 = Next(),
                    HighFrequencyCrestFactorM2 = Next(),
                    LineFreqCalcQualityM1 = reader.ReadByte(),
                    LineFreqCalcQualityM2 = reader.ReadByte(),
                    RunningSpeedCalcQualityM1 = reader.ReadByte(),
                    RunningSpeedCalcQualityM2 = reader.ReadByte(),
                    RawData = new HandHeldRawDataSetResponse { Timestamp = timestamp, Data = data }
                };
                // Checks the two bytes that follow the 66 read so far.
                VerifyCrc(reader);
                return measurement;
            }
        }

        /// <summary>
        /// CRC-16, polynomial 0x8408 reflected, initial value 0xFFFF, inverted at the end.
        /// </summary>
        internal static ushort Crc(byte[] data)
        {
            // An int holds the 16-bit register, which never exceeds 0xFFFF: each step XORs in at
            // most a byte, or 0x8408 after a right shift.
            var crc = 0xFFFF;
            foreach (var b in data)
            {
                crc ^= b;
                // Eight shifts per byte, low bit first; a set low bit adds the polynomial XOR
                // after the shift.
                for (var i = 0; i < 8; i++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1;
            }
            // The ~ flips all 32 bits of the int and the cast keeps the low 16, which equals a
            // 16-bit inversion. An empty array leaves 0xFFFF and gives 0x0000; a single 0x00 byte
            // gives 0xF078.
            return (ushort)~crc;
        }

        private static void VerifyCrc(BinaryReaderExt reader)
        {
            // The first lambda reads the stored ushort, the second recomputes Crc over the bytes
            // the helper passes and compares the two, and the third builds the ChecksumMismatch
            // exception used on a mismatch.
            reader.ReadAndVerifyCrc(r => r.ReadUInt16(), (crc, bytes) => Crc(bytes) == crc,
                () => new SensorErrorException(new HandHeldError(HandHeldErrorType.ChecksumMismatch)));
        }
    }
}
