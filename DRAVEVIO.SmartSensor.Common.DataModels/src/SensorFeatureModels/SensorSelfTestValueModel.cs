/*
 * Gathers InterfaceErrorModel flags, the magnetometer, accelerometer and microphone results, two
 * float temperatures and an IList of int RawMicrophoneData. Every reference stays null until it is
 * assigned.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels
{
    public class SensorSelfTestValueModel
    {
        public InterfaceErrorModel InterfaceError { get; set; }
        
        public MagnetometerResultModel MagnetometerResult { get; set; }
        
        public AccelerometerResultModel AccelerometerResult { get; set; }
        
        public MicrophoneResultModel MicrophoneResult { get; set; }
        
        public float SI7055Temperature { get; set; }

        public float BMC150Temperature { get; set; }

        public IList<int> RawMicrophoneData { get; set; }
    }
}
