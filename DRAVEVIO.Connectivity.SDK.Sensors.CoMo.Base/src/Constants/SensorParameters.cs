namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    /// <summary>
    /// Sizes common to the CoMo devices; each product adds its own in a subclass.
    /// </summary>
    internal class SensorParameters
    {
        public const int TagConfigSize = 20;
        public const int ExtendedTagConfigSize = 31;
        public const string FirmwareJsonVersionKey = "FirmwareVersion";
    }
}
