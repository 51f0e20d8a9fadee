/*
 * Serialises a motor nameplate in the byte layout that CoMoMotorDecoder.BuildNameplate reads, then
 * appends a checksum computed over everything written before it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils
{
    internal static class CoMoMotorEncoder
    {
        internal static byte[] EncodeNameplate(CoMoMotorNameplate nameplate)
        {
            using (var writer = new BinaryWriterExt())
            {
                writer.Write((byte)nameplate.MotorType);
                writer.Write(nameplate.SelectedMotorConfig);
                writer.Write(nameplate.DsBearing, MotorSensorParameters.BearingSize);
                writer.Write(nameplate.NdsBearing, MotorSensorParameters.BearingSize);
                foreach (var config in new[] { nameplate.MotorConfig1, nameplate.MotorConfig2, nameplate.MotorConfig3 })
                {
                    // A null slot is written as a default configuration, so three blocks of six
                    // values are always emitted and the record length stays fixed.
                    var c = config ?? new CoMoMotorConfiguration();
                    foreach (var value in new[] { c.Voltage, c.Current, c.Speed, c.PowerFactor, c.Power, c.LineFrequency })
                        writer.Write(value);
                }
                // The first ToArray takes the fields written so far for the checksum; the second
                // returns the fields plus the checksum.
                writer.Write(CoMoSensorUtils.ComputeChecksum(writer.ToArray()));
                return writer.ToArray();
            }
        }
    }
}
