/*
 * Serialises a pump nameplate into the layout BuildNameplate reads: eight floats in fixed order,
 * the blade byte, the model at a fixed width, and a trailing checksum over everything before it.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils
{
    internal static class CoMoPumpEncoder
    {
        internal static byte[] EncodeNameplate(CoMoPumpNameplate nameplate)
        {
            using (var writer = new BinaryWriterExt())
            {
                // The array fixes the float order, which must match
                // CoMoPumpDecoder.BuildNameplate.
                foreach (var value in new[] { nameplate.Voltage, nameplate.Current, nameplate.Speed, nameplate.Power, nameplate.Frequency, nameplate.RatedFlow, nameplate.HeadPressure, nameplate.MaximumPressure })
                    writer.Write(value);
                writer.Write(nameplate.NumberOfBlades);
                writer.Write(nameplate.Model, PumpSensorParameters.ModelSize);
                // This ToArray snapshots the body so the checksum does not cover itself; the later
                // ToArray includes it.
                writer.Write(CoMoSensorUtils.ComputeChecksum(writer.ToArray()));
                return writer.ToArray();
            }
        }
    }
}
