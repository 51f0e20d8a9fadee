using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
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
                    var c = config ?? new CoMoMotorConfiguration();
                    foreach (var value in new[] { c.Voltage, c.Current, c.Speed, c.PowerFactor, c.Power, c.LineFrequency })
                        writer.Write(value);
                }
                writer.Write(CoMoSensorUtils.ComputeChecksum(writer.ToArray()));
                return writer.ToArray();
            }
        }

        /// <summary>
        /// The raw data read when the caller gives no request: 8192 samples of each accelerometer.
        /// </summary>
        internal static CoMoRawDataRequest BuildDefaultRawDataRequest()
        {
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
