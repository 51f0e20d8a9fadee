namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base
{
    public interface IUpdateFirmwareListener : ISmartSensorProcessorListener
    {
        /// <summary>
        /// Bytes of the image sent so far, of all.
        /// </summary>
        void OnFirmwareProgress(int current, int total);

        void OnFirmwareVerifing();

        void OnFirmwareUpdating();

        /// <summary>
        /// The sensor has the image; it still flashes and reboots after this.
        /// </summary>
        void OnFirmwareUpdateComplete();
    }
}
