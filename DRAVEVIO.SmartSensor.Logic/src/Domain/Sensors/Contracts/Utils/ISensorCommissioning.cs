/*
 * Declares, per sensor type key, which commissioning steps and fields are enabled or required, and
 * how to read a sensor ID from a QR code.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface ISensorCommissioning
    {
        SensorTypeKey Key { get; }

        bool IsAddPlantEnabled { get; }

        bool IsMountingSettingsEnabled { get; }

        bool IsVerificationRequired { get; }

        bool IsAssetSerialNumberEnabled { get; }

        string GetSensorIdFromQrCode(string qrCode);
    }
}
