/*
 * Commissioning settings for MSR sensors. Plant creation, mounting settings and verification are
 * turned off, and asset serial number entry is offered only for motor, pump, fan and gearbox
 * assets. GetSensorIdFromQrCode returns a scanned code unchanged when it is a bare serial number;
 * otherwise it takes the asset serial from the QR payload through AssetUtils.
 */
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class SensorCommissioningMsr : SensorCommissioningDefault
    {
        /// <summary>
        /// Counts only the digits after the one-letter prefix.
        /// </summary>
        private const int SerialNumberDigitLength = 7; // e.g. B0002385

        public SensorCommissioningMsr(SensorTypeKey sensorTypeKey) : base(sensorTypeKey) { }

        public override bool IsAddPlantEnabled => false;

        public override bool IsMountingSettingsEnabled => false;

        public override bool IsVerificationRequired => false;

        public override bool IsAssetSerialNumberEnabled => Key.AssetType == AssetTypeId.Motor || Key.AssetType == AssetTypeId.Pump || Key.AssetType == AssetTypeId.Fan || Key.AssetType == AssetTypeId.Gearbox;

        public override string GetSensorIdFromQrCode(string qrCode)
        {
            if (IsSerialNumber(qrCode)) return qrCode;

            return AssetUtils.GetAssetSerialNoFromQr(qrCode);
        }

        private bool IsSerialNumber(string serialNumber)
        {
            // Each prefix is one character, so at most one can match. A null code throws here
            // rather than returning false.
            var prefix = _serialNumberPrefixes.FirstOrDefault(p => serialNumber.StartsWith(p));

            if (prefix != null)
            {
                var serialNumbeSubstring = serialNumber.Substring(prefix.Length);
                // For example, "M1234567" leaves "1234567", which is seven digits, so it is true.
                // "B12345" is too short and "X1234567" has no prefix, so both are false.
                // char.IsDigit also accepts non-ASCII decimal digits.
                return serialNumbeSubstring.Length == SerialNumberDigitLength && serialNumbeSubstring.All(char.IsDigit);
            }

            return false;
        }

        private static readonly string[] _serialNumberPrefixes =
        {
            "B",
            "P",
            "M"
        };
    }
}
