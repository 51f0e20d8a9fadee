namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Request types of the device configuration channel that read a device value.
    /// </summary>
    internal enum DeviceConfig : byte
    {
        BatteryVoltage = 4
    }
}
