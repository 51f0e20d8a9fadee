/*
 * Pairs a SensorType with an AssetTypeId as a value-compared key and predefines a named key for
 * each listed combination. Both properties have private setters, so instances are built through
 * New, which every static field uses, and cannot be changed from outside the class. Equals and
 * GetHashCode both use the two fields, so a key made by New(SensorType.Pump, AssetTypeId.Pump)
 * equals the static Pump key and finds it in dictionaries and hash sets. The == operator is not
 * overloaded and still compares references.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class SensorTypeKey
    {
        public SensorType SensorType { get; private set; }
        public AssetTypeId AssetType { get; private set; }

        public override bool Equals(object obj)
        {
            SensorTypeKey SensorTypeKey = obj as SensorTypeKey;
            // If obj is null or not a SensorTypeKey, ?. yields a null Nullable, and comparing an
            // enum value with null is false, so Equals returns false.
            return (SensorType == SensorTypeKey?.SensorType) && (AssetType == SensorTypeKey?.AssetType);
        }

        public override int GetHashCode()
        {
            // Combines both fields: if the sensor part hashed to 3 and the asset part to 7, the
            // result would be 3007. Equal keys always hash the same, and any distinct keys that
            // collide are told apart by Equals.
            return SensorType.GetHashCode() * 1000 + AssetType.GetHashCode();
        }

        public static readonly SensorTypeKey SmartSensor = New(SensorType.SmartSensor, AssetTypeId.Motor);
        public static readonly SensorTypeKey Pump = New(SensorType.Pump, AssetTypeId.Pump);
        public static readonly SensorTypeKey Edwin = New(SensorType.Edwin, AssetTypeId.Bearing);
        /// <summary>
        /// Gearing reuses SensorType.Edwin with a different asset type, so it and Edwin are
        /// distinct keys that share a sensor type.
        /// </summary>
        public static readonly SensorTypeKey Gearing = New(SensorType.Edwin, AssetTypeId.Gearing);
        public static readonly SensorTypeKey Ambient = New(SensorType.Ambient, AssetTypeId.Ambient);

        public static readonly SensorTypeKey CoMoBaseMotor = New(SensorType.CoMoBase, AssetTypeId.Motor);
        public static readonly SensorTypeKey CoMoBasePump = New(SensorType.CoMoBase, AssetTypeId.Pump);
        public static readonly SensorTypeKey CoMoBaseGeneric = New(SensorType.CoMoBase, AssetTypeId.GenericMachine);
        public static readonly SensorTypeKey CoMoLightMotor = New(SensorType.CoMoLight, AssetTypeId.Motor);
        public static readonly SensorTypeKey CoMoLightPump = New(SensorType.CoMoLight, AssetTypeId.Pump);
        public static readonly SensorTypeKey CoMoLightGeneric = New(SensorType.CoMoLight, AssetTypeId.GenericMachine);
        /// CoMo OG Wimon Sensor
        public static readonly SensorTypeKey CoMoOGWimon = New(SensorType.CoMoOG, AssetTypeId.Wimon);

        /// ECM drive
        public static readonly SensorTypeKey EcmDrive = New(SensorType.EcmDrive, AssetTypeId.EcmDrive);

        /// Generic machine
        public static readonly SensorTypeKey GenericMachine = New(SensorType.GenericMachine, AssetTypeId.GenericMachine);

        /// Dfu drive
        /// We can have DFU on a device with no sensor type, so we use 'Unknown'.
        public static readonly SensorTypeKey Dfu = New(SensorType.Dfu, AssetTypeId.Unknown);

        /// MACHSense-R
        public static readonly SensorTypeKey MachSenseRMotor = New(SensorType.MachSenseR, AssetTypeId.Motor);
        public static readonly SensorTypeKey MachSenseRPump = New(SensorType.MachSenseR, AssetTypeId.Pump);
        public static readonly SensorTypeKey MachSenseRFan = New(SensorType.MachSenseR, AssetTypeId.Fan);
        public static readonly SensorTypeKey MachSenseRBearing = New(SensorType.MachSenseR, AssetTypeId.Bearing);
        public static readonly SensorTypeKey MachSenseRGearbox = New(SensorType.MachSenseR, AssetTypeId.Gearbox);

        public static readonly SensorTypeKey HandHeld = New(SensorType.HandHeld, AssetTypeId.Motor);
        public static readonly SensorTypeKey SmartHMI = New(SensorType.SmartHMI, AssetTypeId.SmartHMIDevice);

        public static readonly SensorTypeKey SALTStar = New(SensorType.SALTStar, AssetTypeId.MovingPart);

        public static readonly SensorTypeKey SALTUltra = New(SensorType.SALTUltra, AssetTypeId.MovingPart);

        /// <summary>
        /// GatewayCassia and Dfu both use AssetTypeId.Unknown and differ only in sensor type.
        /// </summary>
        public static readonly SensorTypeKey GatewayCassia = New(SensorType.GatewayCassia, AssetTypeId.Unknown);

        public static SensorTypeKey New(SensorType sensorType, AssetTypeId assetType)
        {
            return new SensorTypeKey
            {
                SensorType = sensorType,
                AssetType = assetType
            };
        }
    }
}
