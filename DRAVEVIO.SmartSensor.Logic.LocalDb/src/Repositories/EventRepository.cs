/*
 * Gives event log entries a local store: SqlRepository does the storage, and ProvideMapProfile
 * supplies an AutoMapper profile registering the mapping between EventLogResponse and EventLogDb.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class EventRepository : SqlRepository<EventLogResponse, EventLogDb>
    {
        protected override Profile ProvideMapProfile() => new EventMapProfile();
    }

    internal class EventMapProfile : Profile
    {
        public EventMapProfile()
        {
            this.CreateMapExt<EventLogResponse, EventLogDb>();
        }
    }
}
