/*
 * Sensor kinds with explicit codes from 1 to 15, with 11 unused, serialized by name. IsGen1 tags
 * only codes 1 and 2, and IsCoMo tags only 5, 9 and 10. The other members carry neither attribute,
 * so a check for either one finds nothing on them.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Sensor Type
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum SensorType
    {
        [IsGen1(true)]
        SmartSensorMotor = 1,
        [IsGen1(true)]
        SmartSensorPump = 2,
        SmartSensorBearing = 3,
        AmbientSensor = 4,
        [IsCoMo(true)]
        CoMoSensorMotor = 5,
        MachSenseR = 6,
        EcmDrive = 7,
        GenericMachine = 8,
        [IsCoMo(true)]
        CoMoSensorLight = 9,
        [IsCoMo(true)]
        CoMoSensorOG = 10,
        SmartHMI = 12,
        SALT = 13,
        SALTStarVario = 14,
        HandHeld = 15
    }
      
}
