namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Models
{
    /// <summary>
    /// How the app reaches a sensor; the ID names the retry message ("Dialog_Description_Retry_{ID}").
    /// </summary>
    public class SensorCommunicationType
    {
        public static readonly SensorCommunicationType BluetoothLE = new SensorCommunicationType(nameof(BluetoothLE));
        public static readonly SensorCommunicationType RestApiOverWiFi = new SensorCommunicationType(nameof(RestApiOverWiFi));

        private SensorCommunicationType(string id)
        {
            ID = id;
        }

        public string ID { get; }
    }
}
