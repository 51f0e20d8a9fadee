using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils
{
    /// <summary>
    /// Commissioning as most sensors do it: plant and mounting settings, a server verification, no
    /// asset serial number, and the QR code read as the sensor id.
    /// </summary>
    public class SensorCommissioningDefault : ISensorCommissioning
    {
        public SensorCommissioningDefault(SensorTypeKey sensorTypeKey)
        {
            Key = sensorTypeKey;
        }

        public SensorTypeKey Key { get; }

        public virtual bool IsAddPlantEnabled => true;

        public virtual bool IsMountingSettingsEnabled => true;

        public virtual bool IsVerificationRequired => true;

        public virtual bool IsAssetSerialNumberEnabled => false;

        public virtual string GetSensorIdFromQrCode(string qrCode) => qrCode?.Trim();
    }
}
