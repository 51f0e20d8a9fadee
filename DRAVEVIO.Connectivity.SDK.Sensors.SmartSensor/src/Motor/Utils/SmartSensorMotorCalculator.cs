using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils
{
    public static class SmartSensorMotorCalculator
    {
        /// <summary>
        /// The rated slip in rpm: the synchronous speed next above the rated speed (60 * f / pole
        /// pairs) less the rated speed, e.g. 50 Hz and 1450 rpm give 1500 - 1450 = 50. Null when
        /// the frequency or the speed is not positive.
        /// </summary>
        public static int? CalculateSlipRPM(double lineFrequency, double speed)
        {
            if (lineFrequency <= 0 || speed <= 0)
                return null;
            var polePairs = Math.Max(1, Math.Floor(60 * lineFrequency / speed));
            return (int)Math.Round(60 * lineFrequency / polePairs - speed);
        }
    }
}
