namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.Nameplate
{
    /// <summary>
    /// The machine a SmartSensor is made for; the first byte of its nameplate and of its
    /// advertisement's machine type.
    /// </summary>
    public enum NameplateType : byte
    {
        Motor = 0x01,
        Pump = 0x02,
        GenericMachine = 0x03
    }
}
