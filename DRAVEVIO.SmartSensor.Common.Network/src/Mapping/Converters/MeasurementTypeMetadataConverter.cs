using AutoMapper;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters
{
    public class MeasurementTypeMetadataConverter : ITypeConverter<MeasurementTypeDTO, MeasurementTypeMetadata>
    {
        /// <summary>
        /// Copies code and name, and flattens the unit group id; a missing unit group gives 0
        /// instead of throwing.
        /// </summary>
        public MeasurementTypeMetadata Convert(MeasurementTypeDTO source, MeasurementTypeMetadata destination, ResolutionContext context) =>
            new MeasurementTypeMetadata
            {
                MeasurementTypeCode = source.measurementTypeCode,
                MeasurementTypeName = source.measurementTypeName,
                MeasurementUnitGroupID = source.measurementUnitGroup?.measurementUnitGroupID ?? 0
            };
    }
}
