/*
 * Gives asset types a local store: SqlRepository does the storage, and ProvideMapProfile supplies
 * an AutoMapper profile registering the mapping between AssetType and the AssetTypeDb row.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class AssetTypeRepository : SqlRepository<AssetType, AssetTypeDb>
    {
        protected override Profile ProvideMapProfile() => new AssetTypeMapProfile();
    }

    internal class AssetTypeMapProfile : Profile
    {
        public AssetTypeMapProfile()
        {
            this.CreateMapExt<AssetType, AssetTypeDb>();
        }
    }
}
