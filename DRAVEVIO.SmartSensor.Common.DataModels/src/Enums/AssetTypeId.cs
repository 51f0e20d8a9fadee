namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Numbers have gaps (4 to 6 and 12 are unused here) and do not match SensorType's numbers, so
    /// never cast between the two enums.
    /// </summary>
    public enum AssetTypeId : int
    {
        Unknown = 0,
        /// <summary>
        /// AC Induction Motor that typically runs across line power
        /// </summary>
        Motor = 1,
        /// <summary>
        /// Provides a huge range of pumps from centrifugal, peristaltic, gear driven, and 3 lobe
        /// </summary>
        Pump = 2,
        /// <summary>
        /// Used to add Edwin sensor to a bearing.Vibration monitoring for Bearing
        /// </summary>
        Bearing = 3,
        /// <summary>
        /// Ambient is 7 here but 4 in SensorType, which shows the two numberings are independent.
        /// </summary>
        Ambient = 7,    //AmbientSensor Asset
        /// <summary>
        /// Variable Speed Drive that typically controls speed of motors. ECM is for Electronically Commutated Motors
        /// </summary>
        EcmDrive = 8,
        /// <summary>
        /// Vibration sensors typically one time records of machine health
        /// </summary>
        GenericMachine = 9,
        /// <summary>
        /// Monitoring mechanical systems that transfer power from a motor to and end use like a conveyor, paper machine, or crusher
        /// </summary>
        Gearing = 10,    //Motor driven asset.
        /// <summary>
        /// Monitors Wind Turbine Gearbox Temp/Vib
        /// </summary>
        Wimon = 11,
        /// <summary>
        /// Monitor grease flow from automatic lubricators
        /// </summary>
        AutomaticLubricator = 12,
        /// <summary>
        /// Persons handheld vibration sensors
        /// </summary>
        SmartHMIDevice = 13,
        /// <summary>
        /// MovingPart is a base kind for parts to monitor rather than a specific machine.
        /// </summary>
        MovingPart = 14,    //Based Asset of Parts to Monitor
        /// <summary>
        /// A fan
        /// </summary>
        Fan = 15,
        /// <summary>
        /// Mechanical Gearbox
        /// </summary>
        Gearbox = 16,
    }
}
