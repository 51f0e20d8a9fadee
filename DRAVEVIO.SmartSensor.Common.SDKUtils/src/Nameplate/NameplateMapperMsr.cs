/*
 * Converts nameplate data between the shared NameplateData model and two MSR request shapes: a
 * motor request with fixed fields and a generic request holding a list of asset properties. The
 * first Map reads a request and picks the converter from the request's runtime type. The second
 * Map writes a request, picks the shape from the firmware version and fills the shaft rotation
 * type from the configuration profile. The motor read keeps the original request in SensorData,
 * and the motor write starts from that object, so members the nameplate does not cover survive a
 * round trip.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Requests;
using DRAVEVIO.Connectivity.SDK.Sensors.MSR.Models.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    public class NameplateMapperMsr
    {
        /// <summary>
        /// A null argument, or any other IMSRNameplateRequest type, falls to the default branch and
        /// yields null.
        /// </summary>
        public NameplateData Map(IMSRNameplateRequest sensorNameplate)
        {
            switch (sensorNameplate)
            {
                case MSRNameplateMotorRequest motor:
                    return MapNameplateMotorToDomain(motor);
                case MSRNameplateGenericRequest generic:
                    return MapNameplateGenericToDomain(generic);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Firmware "3.0.0" or later gets the generic request and earlier firmware the motor
        /// request; for example "2.9.1" yields a motor request and "3.1.0" a generic one.
        /// configProfileId only affects the motor path, while configProfileCode and assetTypeId
        /// only affect the generic path.
        /// </summary>
        public IMSRNameplateRequest Map(NameplateData nameplateData, string firmwareVersion, int? assetId, int? configProfileId = null, string configProfileCode = null, AssetTypeId assetTypeId = AssetTypeId.Unknown)
        {
            IMSRNameplateRequest sensorNameplate = firmwareVersion.ToVersion() >= "3.0.0".ToVersion()
                ? (IMSRNameplateRequest)MapWriteNameplateGeneric(nameplateData, assetId, configProfileCode, assetTypeId)
                : (IMSRNameplateRequest)MapWriteNameplateMotor(nameplateData, assetId, configProfileId);
            return sensorNameplate;
        }

        private static NameplateData MapNameplateGenericToDomain(
            MSRNameplateGenericRequest nameplateGenericRequest)
        {
            // When the list is null the comparison is false, so a missing list and an empty list
            // both give null.
            if (nameplateGenericRequest.AssetProperties?.Count() > 0)
            {
                var props =
                    nameplateGenericRequest.AssetProperties?.Select(p =>
                    {
                        // The two replacements must run in this order, because running the broad
                        // "GearBox" swap first turns "GearBox_Runningfrequency" into
                        // "Gearbox_Runningfrequency", which the exact match no longer finds. The
                        // rename applies to every property, whatever the asset type.
                        var propertyName = p.AssetPropertyType;
                        propertyName = propertyName.Replace("GearBox_Runningfrequency", "Gearbox_RunningFrequency");
                        propertyName = propertyName.Replace("GearBox", "Gearbox");
                        // A null value stays null instead of being turned into a string.
                        return NameplateMapperHelpers.CreateProperty(propertyName, p.AssetPropertyValue?.ToString());
                    });
                // SensorData is left unset here, unlike in the motor read.
                return new NameplateData(props);
            }
            return null;
        }

        private static NameplateData MapNameplateMotorToDomain(MSRNameplateMotorRequest sensorNameplate)
        {
            if (sensorNameplate == null)
            {
                return null;
            }

            // All properties use null-conditional access, so a null Machine yields null values.
            var machine = sensorNameplate.Machine;

            // These keys must match the ones MapNameplateMotorToSensor reads back; the nameof
            // entries resolve to the plain member names, such as "MotorType".
            var data = new NameplateData()
            {
                NameplateMapperHelpers.CreateProperty("Nameplate_Voltage", machine?.Voltage),
                NameplateMapperHelpers.CreateProperty("Nameplate_Current", machine?.Current),
                NameplateMapperHelpers.CreateProperty("Nameplate_Speed", machine?.Speed),
                NameplateMapperHelpers.CreateProperty("Nameplate_PowerFact", machine?.PowerFact),
                NameplateMapperHelpers.CreateProperty("Nameplate_Power", machine?.Power),
                NameplateMapperHelpers.CreateProperty("Nameplate_LineFrequency", machine?.LineFrequency),
                NameplateMapperHelpers.CreateProperty(nameof(machine.ShaftRotationType), machine?.ShaftRotationType),
                NameplateMapperHelpers.CreateProperty(nameof(machine.MotorType), machine?.MotorType),
                NameplateMapperHelpers.CreateProperty(nameof(machine.MotorClass), machine?.MotorClass),
                NameplateMapperHelpers.CreateProperty("Nameplate_DSBearing", machine?.DSBearing),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDSBearing", machine?.NDSBearing),
                NameplateMapperHelpers.CreateProperty("Nameplate_DS_Manufacturer", machine?.DSManufacturer),
                NameplateMapperHelpers.CreateProperty("Nameplate_NDS_Manufacturer", machine?.NDSManufacturer),
                NameplateMapperHelpers.CreateProperty(nameof(machine.MotorLoad), machine?.MotorLoad)
            };

            // Keeping the original request lets MapNameplateMotorToSensor update it in place
            // instead of building a new one.
            data.SensorData = sensorNameplate;
            return data;
        }

        /// <summary>
        /// Properties are copied in the nameplate's enumeration order, and AssetId is not assigned
        /// when assetId is null.
        /// </summary>
        private MSRNameplateGenericRequest MapWriteNameplateGeneric(NameplateData nameplate, int? assetId, string configProfileCode, AssetTypeId assetTypeId)
        {
            var sensorNameplate = new MSRNameplateGenericRequest();
            if (assetId != null)
            {
                sensorNameplate.AssetId = assetId.Value;
            }

            nameplate.Foreach(prop =>
            {
                var propertyName = prop.AssetPropertyType;
                // This reverses the read-side rename and also depends on order. The exact match
                // first gives "GearBox_Runningfrequency", and the broad swap then has nothing left
                // to change. Running the broad swap first would give "GearBox_RunningFrequency",
                // and the exact match would miss it.
                if (assetTypeId == AssetTypeId.Gearbox)
                {
                    propertyName = propertyName.Replace("Gearbox_RunningFrequency", "GearBox_Runningfrequency");
                    propertyName = propertyName.Replace("Gearbox", "GearBox");
                }
                AddAssetProperty(propertyName, prop.AssetPropertyValue, sensorNameplate);
            });

            // The derived ShaftRotationType is appended after the nameplate properties, so a
            // nameplate that already has that key produces two entries for it.
            if (assetTypeId == AssetTypeId.Motor)
            {
                AddAssetProperty("ShaftRotationType", MapConfigProfileCodeToMotorType(configProfileCode), sensorNameplate);
            }

            return sensorNameplate;
        }

        /// <summary>
        /// Appends one entry to the request's property list, passing the value through as given,
        /// including null.
        /// </summary>
        private static void AddAssetProperty(string assetPropertyType, string assetPropertyValue, MSRNameplateGenericRequest sensorNameplate)
        {
            var assetProperty = new MSRAssetProperty
            {
                AssetPropertyType = assetPropertyType,
                AssetPropertyValue = assetPropertyValue
            };

            sensorNameplate.AssetProperties.Add(assetProperty);
        }

        private MSRNameplateMotorRequest MapWriteNameplateMotor(NameplateData nameplateData, int? assetId, int? configProfileId)
        {
            MSRNameplateMotorRequest sensorNameplate = MapNameplateMotorToSensor(nameplateData);

            if (assetId != null)
            {
                sensorNameplate.Machine.AssetId = assetId.Value;
            }

            if (configProfileId != null)
            {
                sensorNameplate.ConfigurationProfileId = configProfileId.Value;
                // This replaces the ShaftRotationType just read from the nameplate, and any id
                // that MapConfigProfileIdToMotorType does not list sets it to null.
                sensorNameplate.Machine.ShaftRotationType = MapConfigProfileIdToMotorType(configProfileId.Value);
            }

            return sensorNameplate;
        }

        private MSRNameplateMotorRequest MapNameplateMotorToSensor(NameplateData nameplateData)
        {
            // When SensorData holds a motor request from MapNameplateMotorToDomain, that object is
            // reused and its other members are kept; otherwise a new request is built. Every
            // Machine field listed below is overwritten, using the same keys as the read side.
            var sensorNameplate = nameplateData.SensorData as MSRNameplateMotorRequest ?? new MSRNameplateMotorRequest();
            sensorNameplate.Machine.Voltage = NameplateMapperHelpers.GetFloatValue("Nameplate_Voltage", nameplateData);
            sensorNameplate.Machine.Current = NameplateMapperHelpers.GetFloatValue("Nameplate_Current", nameplateData);
            sensorNameplate.Machine.Speed = NameplateMapperHelpers.GetFloatValue("Nameplate_Speed", nameplateData);
            sensorNameplate.Machine.PowerFact = NameplateMapperHelpers.GetFloatValue("Nameplate_PowerFact", nameplateData);
            sensorNameplate.Machine.Power = NameplateMapperHelpers.GetFloatValue("Nameplate_Power", nameplateData);
            sensorNameplate.Machine.LineFrequency = NameplateMapperHelpers.GetFloatValue("Nameplate_LineFrequency", nameplateData);
            sensorNameplate.Machine.ShaftRotationType = NameplateMapperHelpers.GetStringValue(nameof(sensorNameplate.Machine.ShaftRotationType), nameplateData);
            sensorNameplate.Machine.MotorType = NameplateMapperHelpers.GetStringValue(nameof(sensorNameplate.Machine.MotorType), nameplateData);
            sensorNameplate.Machine.MotorClass = NameplateMapperHelpers.GetStringValue(nameof(sensorNameplate.Machine.MotorClass), nameplateData);
            sensorNameplate.Machine.DSBearing = NameplateMapperHelpers.GetStringValue("Nameplate_DSBearing", nameplateData);
            sensorNameplate.Machine.NDSBearing = NameplateMapperHelpers.GetStringValue("Nameplate_NDSBearing", nameplateData);
            sensorNameplate.Machine.DSManufacturer = NameplateMapperHelpers.GetStringValue("Nameplate_DS_Manufacturer", nameplateData);
            sensorNameplate.Machine.NDSManufacturer = NameplateMapperHelpers.GetStringValue("Nameplate_NDS_Manufacturer", nameplateData);
            sensorNameplate.Machine.MotorLoad = NameplateMapperHelpers.GetStringValue(nameof(sensorNameplate.Machine.MotorLoad), nameplateData);
            return sensorNameplate;
        }

        /// <summary>
        /// Any id other than the four listed returns null, and MapWriteNameplateMotor writes that
        /// null into ShaftRotationType.
        /// </summary>
        private string MapConfigProfileIdToMotorType(int configProfileId)
        {
            return configProfileId switch
            {
                21 => "Induction",
                11 => "Induction",
                32 => "Synchronous",
                74 => "Synchronous",
                _ => null
            };
        }

        /// <summary>
        /// The checks run in order, so a code found in both an induction or dynamic list and the
        /// synchronous list comes out as "Induction". string.Equals compares ordinally and is
        /// case-sensitive, and a null or unlisted code also yields "Induction".
        /// </summary>
        private string MapConfigProfileCodeToMotorType(string configProfileCode)
        {
            if (ConfigurationProfileConstants.InductionPredefinedConfigurationProfileCodes.Any(code => code.Equals(configProfileCode)) ||
                ConfigurationProfileConstants.DynamicConfigurationProfileCodes.Any(code => code.Equals(configProfileCode)))
            {
                return "Induction";
            }

            if (ConfigurationProfileConstants.SynchronousPredefinedConfigurationProfileCodes.Any(code => code.Equals(configProfileCode)))
            {
                return "Synchronous";
            }

            return "Induction";
        }
    }
}
