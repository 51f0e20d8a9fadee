/*
 * Gives asset groups a local store: SqlRepository does the storage, and ProvideMapProfile supplies
 * an AutoMapper profile registering the mapping between AssetGroupResponse and the AssetGroupDb
 * row.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class AssetGroupRepository : SqlRepository<AssetGroupResponse, AssetGroupDb>
    {
        protected override Profile ProvideMapProfile() => new AssetGroupMapProfile();
    }

    internal class AssetGroupMapProfile : Profile
    {
        public AssetGroupMapProfile()
        {
            this.CreateMapExt<AssetGroupResponse, AssetGroupDb>();
        }
    }
}
