/*
 * Declares, for one sensor type key, the activation methods per firmware version, a sensor ID
 * match test and reading a sensor ID from a QR code.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface ISensorActivation
    {
        SensorTypeKey Key { get; }

        List<ActivationMethod> GetActivationMethods(string firwareVersion);

        bool IsSensorIdMatching(string sensorId);

        string GetSensorIdFromQrCode(string qrCode);
    }
}
