namespace DRAVEVIO.SmartSensor.Logic.Model
{
    /// <summary>
    /// What a firmware update clears; the value minus 1 is the flag's bit index.
    /// </summary>
    public enum FirmwareUpdateClearFlag
    {
        TrendData = 1,
        CumulativeData = 2,
        TagConfig = 3,
        NameplateData = 4,
        PasskeyRecovery,
        FlashData,
        Time
    }
}
