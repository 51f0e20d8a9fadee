/*
 * Holds measurement unit groups. Apart from the mapping profile, all of its behaviour is inherited
 * from SqlCascadeRepository. The profile maps both the group model and the unit model to their
 * response types.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;

using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class MeasurementUnitRepository : SqlCascadeRepository<MeasurementUnitGroupResponse, MeasurementUnitGroupDb>
    {
        /// <inheritdoc/>
        protected override Profile ProvideMapProfile()
        {
            return new MeasurementUnitMapProfile();
        }
    }

    internal class MeasurementUnitMapProfile : Profile
    {
        public MeasurementUnitMapProfile()
        {
            this.CreateMapExt<MeasurementUnitGroupDb, MeasurementUnitGroupResponse>();
            this.CreateMapExt<MeasurementUnitDb, MeasurementUnitResponse>();
        }
    }
}
