/*
 * Builds nameplate data for MSR motor sensors on top of the SmartSensor builder. The base builds
 * the updated nameplate first. Then the Nameplate_DS_Manufacturer and Nameplate_NDS_Manufacturer
 * properties are filled from the SecondaryValue of the models whose PropertyType is
 * Nameplate_DSBearing and Nameplate_NDSBearing.
 */
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.MSR.Utils
{
    public class NameplateModelBuilderMsrMotor : NameplateModelBuilderSmartSensor
    {
        public NameplateModelBuilderMsrMotor(ILocalization localization, PackageDropRepository packageDropRepository, MeasurementUnitUtils measurementUnitUtils) 
            : base(SensorTypeKey.MachSenseRMotor, localization, packageDropRepository, measurementUnitUtils)
        {

        }

        public override NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels, bool updateExtras)
        {
            // updateExtras is not forwarded, so the base always runs with extras set to true,
            // whatever the caller passes.
            var updatedNameplateData = base.BuildUpdatedNameplateDataForSensor(nameplate, nameplateModels, true);

            UpdateManufacturerProperty(updatedNameplateData, "Nameplate_DS_Manufacturer", "Nameplate_DSBearing", nameplateModels);
            UpdateManufacturerProperty(updatedNameplateData, "Nameplate_NDS_Manufacturer", "Nameplate_NDSBearing", nameplateModels);

            return updatedNameplateData;
        }

        private void UpdateManufacturerProperty(NameplateData nameplateData, string manufacturerType, string bearingType, IEnumerable<NameplateModel> nameplateModels)
        {
            // Takes the first property whose AssetPropertyType matches exactly. Equals is ordinal
            // and case-sensitive.
            var manufacturerProperty = nameplateData.FirstOrDefault(p => p.AssetPropertyType.Equals(manufacturerType));

            if (manufacturerProperty != null)
            {
                // Overwrites an existing property. For example, a Nameplate_DSBearing model with
                // SecondaryValue "X" sets Nameplate_DS_Manufacturer to "X". If no bearing model
                // matches, the value becomes null instead of keeping its old content.
                manufacturerProperty.AssetPropertyValue = nameplateModels.FirstOrDefault(p => p.PropertyType.Equals(bearingType))?.SecondaryValue;
            }
            else
            {
                // With no manufacturer property present, the inherited helper gets the bearing
                // type before the manufacturer type and decides whether to add one.
                AddSecondaryValueAsProperty(nameplateData, bearingType, manufacturerType, nameplateModels);
            }
        }
    }
}
