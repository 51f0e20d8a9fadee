namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// This enum has no string converter and no zero member, so an unset value has no name.
    /// </summary>
    public enum SensorState
    {
        /// <summary>
        /// Provisioned state when the sensor is produced in DRAVEVIO garage
        /// </summary>
        Provisioned = 1,

        /// <summary>
        /// Active when the sensor is activated from DRAVEVIO garage after passing healtch check
        /// </summary>
        Active = 2,

        /// <summary>
        /// Inactive state of sensor when connecting to gateway (to be removed - replaced with other statuses)
        /// </summary>
        Inactive = 3,

        /// <summary>
        /// Decommissioned state when removed from any asset / location
        /// </summary>
        Decommissioned = 4,

        /// <summary>
        /// Deactivated state after battery capacity is low
        /// </summary>
        Deactivated = 5   //Possible option for the EU-wide mandate with compliant batteries by 31st March 2024
    }
}
