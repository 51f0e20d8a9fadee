using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class PlantRepository : SqlRepository<PlantResponse, PlantDb>
    {
        protected override Profile ProvideMapProfile() => new PlantMapProfile();

        /// <summary>
        /// The plant the asset is placed in, by its UniqueID when the asset has one, else by PlantID;
        /// null for no asset.
        /// </summary>
        public Task<PlantResponse> GetPlantOfAssetAsync(AssetExtendedResponse asset)
        {
            if (asset == null)
                return Task.FromResult<PlantResponse>(null);
            return asset.PlantUniqueID != null
                ? FindAsync(p => p.UniqueID == asset.PlantUniqueID)
                : FindAsync(p => p.PlantID == asset.PlantID);
        }
    }

    internal class PlantMapProfile : Profile
    {
        public PlantMapProfile()
        {
            this.CreateMapExt<PlantResponse, PlantDb>();
        }
    }
}
