using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    /// <summary>
    /// Negative values mark non-sensor kinds (gateway, handheld, DFU); zero is None.
    /// </summary>
    public enum SensorType
    {
        MasterSafety = -4,

        /// <summary>
        /// GatewayCassia is negative, so any check for real sensors as values above zero leaves it
        /// out.
        /// </summary>
        GatewayCassia = -3,

        /// <summary>
        /// Used for any SensorType indicating Handheld sensors, this does not represent a model of handheld i.e.SALTUltra, ThePHL.
        /// </summary>
        HandHeld = -2,

        /// <summary>
        /// SensorType used to represent Devices that are in firmware update mode outof which we don't have any configuration data
        /// </summary>
        Dfu = -1,

        /// <summary>
        /// None is zero, so an unset or default type means no sensor.
        /// </summary>
        None = 0,

        /// <summary>
        ///Assumed initial and normal state for these sensors.
        ///In Normal State, sensor’s display shows vibration value as received from backend and GREEN color.
        ///Sensor shows measured vibration value in all other states.
        /// </summary>
        SmartSensor = 1,

        /// <summary>
        /// Pump is 2 here and also in AssetTypeId, but other members differ, so do not rely on
        /// matching numbers.
        /// </summary>
        Pump = 2,

        Edwin = 3,

        /// <summary>
        /// It is the DRAVEVIO ambient temperature sensor (known as IIKAR30S)
        /// </summary>
        Ambient = 4,

        /// <summary>
        /// CoMo Base station.
        /// </summary>
        CoMoBase = 5,

        /// <summary>
        /// MachSense-R
        /// </summary>
        MachSenseR = 6,

        /// <summary>
        /// ECM Drive
        /// </summary>
        EcmDrive = 7,

        /// <summary>
        /// Generic Machine
        /// </summary>
        GenericMachine = 8,

        /// <summary>
        ///  CoMo Light sensor.
        /// </summary>
        CoMoLight = 9,

        /// <summary>
        /// CoMo operation group sensor.
        /// </summary>
        CoMoOG = 10,

        /// <summary>
        /// 11 is skipped; leave it unused so stored values keep their meaning.
        /// </summary>
        SmartHMI = 12,

        /// <summary>
        /// The SALT-Ultra device, known also as the Power-IQ Handheld Analyzer (PHA)
        /// </summary>
        SALTUltra = 13,

        /// <summary>
        /// SALT-Star Model
        /// </summary>
        SALTStar = 14
    }
}
