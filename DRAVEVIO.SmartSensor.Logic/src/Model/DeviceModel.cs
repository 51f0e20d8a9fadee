/*
 * Observable list entry for a sensor. The Device constructor chains to the id constructor, taking
 * Name from the device's name and the key from SensorTypeUtils, then converts the signal strength
 * to float to derive Range. The other constructors leave Range unset, and no constructor sets
 * CommissionStatus or IsPairing.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Data;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// A sensor as a list shows it: its id as Name, its signal range and type.
    /// </summary>
    public class DeviceModel : ObservableDictionary
    {
        public DeviceModel()
        {
        }

        public DeviceModel(Device device) : this(device.Name, SensorTypeUtils.GetSensorTypeKey(device))
        {
            Range = SensorDataUtils.GetSensorRangeFrom((float)device.SignalStrength);
        }

        public DeviceModel(string id, SensorTypeKey sensorTypeKey)
        {
            Name = id;
            SensorTypeKey = sensorTypeKey;
        }

        public string Name { get => Get<string>(); set => Set(value); }

        public SensorRange Range { get => Get<SensorRange>(); set => Set(value); }

        public SensorTypeKey SensorTypeKey { get => Get<SensorTypeKey>(); set => Set(value); }

        public CommissionStatus CommissionStatus { get => Get<CommissionStatus>(); set => Set(value); }

        public bool IsPairing { get => Get<bool>(); set => Set(value); }
    }

    /// <summary>
    /// NotCommissioned is the enum's zero value.
    /// </summary>
    public enum CommissionStatus
    {
        NotCommissioned,
        Commissioned
    }
}
