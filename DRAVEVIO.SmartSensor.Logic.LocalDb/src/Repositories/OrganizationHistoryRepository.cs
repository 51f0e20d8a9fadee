/*
 * Records user organizations by mapping each UserOrganizationResponse to a UserOrganizationDb row,
 * adding one row for each InsertAsync call.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using SQLite;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class OrganizationHistoryRepository : SqlRepository<UserOrganizationResponse, UserOrganizationDb>
    {
        /// <inheritdoc/>
        protected override Profile ProvideMapProfile()
        {
            return new OrganizationHistoryProfile();
        }
        
        public async Task InsertAsync(UserOrganizationResponse item) =>
            await InvokeQueryAsync(p => p.Insert(item.Map<UserOrganizationDb>()));
        
    }

    internal class OrganizationHistoryProfile : Profile
    {
        public OrganizationHistoryProfile()
        {
            this.CreateMapExt<UserOrganizationResponse, UserOrganizationDb>();
        }
    }
}
