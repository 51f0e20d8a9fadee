using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate.Base;

namespace DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.Nameplate
{
    using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Generic.Models;

    /// <summary>Provides mappers functionalities from and to ISmartSensor nameplate model. Conversions of variable types etc. is handled in this class.</summary>
    public class NameplateMapperCoMoGeneric : INameplateMapper<CoMoGenericNameplate>
    {
        /// <summary>
        /// Maps from ISmartSensor generic machine nameplate model to <see cref="NameplateData"/>> model.
        /// </summary>
        /// <param name="sensorNameplate">The sensor nameplate.</param>
        /// <returns>An instance of <see cref="NameplateData"/> nameplate model.</returns>
        public NameplateData Map(CoMoGenericNameplate sensorNameplate)
        {
            // A null sensor nameplate yields null, not an empty NameplateData.
            if (sensorNameplate == null)
            {
                return null;
            }

            // Only the machinery category is carried over; the property key must match the one
            // read back in the reverse mapping.
            var nameplate = new NameplateData
            {
                    NameplateMapperHelpers.CreateProperty("MachineryCategory", sensorNameplate?.AssetType),
            };
            return nameplate;
        }

        /// <summary>
        /// Maps from <see cref="NameplateData"/> model to ISmartSensor generic machine nameplate model.
        /// </summary>
        /// <param name="nameplateData">The generic machine nameplate data.</param>
        /// <returns>An instance of ISmartSensor <see cref="CoMoGenericNameplate"/> nameplate model.</returns>
        public CoMoGenericNameplate Map(NameplateData nameplateData)
        {
            // Reuses the sensor model held in SensorData when it has the right type, so fields not
            // mapped here keep their device values; otherwise a fresh model is filled.
            // nameplateData itself must not be null.
            var genericMachine = (nameplateData.SensorData as CoMoGenericNameplate) ?? new CoMoGenericNameplate();
            genericMachine.AssetType = NameplateMapperHelpers.GetStringValue("MachineryCategory", nameplateData);
            return genericMachine;
        }
    }
}
