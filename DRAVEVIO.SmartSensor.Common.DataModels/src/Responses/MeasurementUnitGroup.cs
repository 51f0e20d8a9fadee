namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class MeasurementUnitGroup
    {
        /// <summary>
        /// The cloud's id of the electric current group (amperes).
        /// </summary>
        public const int ElectricCurrent = 9;

        public int MeasurementUnitGroupID { get; set; }
        public string MeasurementUnitGroupName { get; set; }

        public string MeasurementUnitDefault { get; set; }

        /// <summary>
        /// Shallow copy; the string fields are shared, but strings are immutable.
        /// </summary>
        public MeasurementUnitGroup Clone()
        {
            return MemberwiseClone() as MeasurementUnitGroup;
        }
    }
}
