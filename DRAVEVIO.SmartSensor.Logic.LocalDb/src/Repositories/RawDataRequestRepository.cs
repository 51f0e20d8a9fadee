using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    /// <summary>
    /// Raw data requests waiting to be sent, found and deleted by their asset's UniqueID.
    /// </summary>
    public class RawDataRequestRepository : SqlCascadeRepository<TimeBasedKPIRequest, RawDataRequestDb>
    {
        protected override Profile ProvideMapProfile() => new RawDataRequestMapProfile();
    }

    internal class RawDataRequestMapProfile : Profile
    {
        public RawDataRequestMapProfile()
        {
            this.CreateMapExt<TimeBasedKPIRequest, RawDataRequestDb>();
        }
    }
}
