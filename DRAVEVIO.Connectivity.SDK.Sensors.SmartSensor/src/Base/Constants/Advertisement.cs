namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants
{
    /// <summary>
    /// Layout of a SmartSensor's manufacturer-specific advertisement data: company id (2 bytes),
    /// then the machine type (a NameplateType value). The advertised name is the serial number.
    /// </summary>
    internal static class Advertisement
    {
        public const string ManufacturerId = "BD05";
        public const int MachineTypeIndex = 2;
        public const int ManufacturerDataMinimumLength = 3;

        /// <summary>
        /// The MTU asked for on connecting, so every request but a firmware image fits one write.
        /// </summary>
        public const int RequestedMtu = 247;
    }
}
