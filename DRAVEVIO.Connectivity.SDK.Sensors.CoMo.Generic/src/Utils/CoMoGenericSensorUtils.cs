/*
 * Builds default raw-data requests for the sensor. Each request bundles a first accelerometer
 * request with a hardware-sync/battery-read request under SimultaneousRequest, and adds a separate
 * second accelerometer request. A new object is built on every call, so a caller can change the
 * result without affecting later defaults.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Utils
{
    internal class CoMoGenericSensorUtils
    {
        /// <summary>
        /// Asks for 8192 samples from both accelerometers: the first at rate 1660 and range 4, the
        /// second at rate 6660 and range 16. StartTime, BatteryRead and HwSync are all zero.
        /// </summary>
        internal static CoMoRawDataRequest BuildDefaultHPRawDataRequest()
        {
            return new CoMoRawDataRequest
            {
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = new CoMoRawDataAccRequest
                    {
                        SamplingRate = 1660,
                        SampleCount = 8192,
                        Range = 4,
                    },
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest
                    {
                        StartTime = 0,
                        BatteryRead = 0,
                        HwSync = 0,
                    }
                },
                Accelerometer2Request = new CoMoRawDataAccRequest
                {
                    SamplingRate = 6660,
                    SampleCount = 8192,
                    Range = 16,
                }

            };
        }

        /// <summary>
        /// Holds exactly the same values as BuildDefaultHPRawDataRequest, so changing one default
        /// does not change the other.
        /// </summary>
        internal static CoMoRawDataRequest BuildDefaultSPRawDataRequest()
        {
            return new CoMoRawDataRequest
            {
                SimultaneousRequest = new CoMoRawDataSimultaneousRequest
                {
                    AccelerometerRequest = new CoMoRawDataAccRequest
                    {
                        SamplingRate = 1660,
                        SampleCount = 8192,
                        Range = 4,
                    },
                    HwSyncBatteryReadRequest = new CoMoHwSyncBatteryReadRequest
                    {
                        StartTime = 0,
                        BatteryRead = 0,
                        HwSync = 0,
                    }
                },
                Accelerometer2Request = new CoMoRawDataAccRequest
                {
                    SamplingRate = 6660,
                    SampleCount = 8192,
                    Range = 16,
                }

            };
        }
    }
}
