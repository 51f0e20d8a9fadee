/*
 * Holds the rules for activating an Edwin sensor and reading its ID from a QR code. Activation is
 * by button click for any firmware version, and a valid ID is exactly eight digits.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Model;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class SensorActivationEdwin : ISensorActivation
    {
        private const int SensorIdLength = 8;
        private const int QrCodeLength = 15;
        private const int SensorIdStartIndex = 7;
        
        public List<ActivationMethod> GetActivationMethods(string firwareVersion)
        {
            return new List<ActivationMethod> { ActivationMethod.ButtonClick };
        }

        public bool IsSensorIdMatching(string sensorId)
        {
            return sensorId != null && sensorId.All(char.IsDigit) && sensorId.Length == SensorIdLength;
        }

        /// <summary>
        /// qrCode must not be null. Only a 15-character code yields a candidate: the last eight
        /// characters, starting at index 7. Any other length leaves an empty string, which fails
        /// the check and returns null.
        /// </summary>
        public string GetSensorIdFromQrCode(string qrCode)
        {
            string sensorId = string.Empty;

            if (qrCode.Length == QrCodeLength)
                sensorId = qrCode.Substring(SensorIdStartIndex, SensorIdLength);

            return IsSensorIdMatching(sensorId) ? sensorId : null;
        }

        public SensorTypeKey Key { get => SensorTypeKey.Edwin; }
    }
}
