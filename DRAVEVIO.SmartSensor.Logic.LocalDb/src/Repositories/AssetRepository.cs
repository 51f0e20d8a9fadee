using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    /// <summary>
    /// Assets with their properties, measurements and sensor as child rows.
    /// </summary>
    public class AssetRepository : SqlCascadeRepository<AssetExtendedResponse, AssetDb>
    {
        protected override Profile ProvideMapProfile() => new AssetMapProfile();

        /// <summary>
        /// The sensor (device) ids of the organization's stored assets.
        /// </summary>
        public async Task<IEnumerable<string>> GetSensorIdentifiersAsync(int? organizationId)
        {
            IEnumerable<string> result = null;
            await InvokeQueryAsync(connection =>
            {
                result = connection.Table<AssetDb>().Where(p => p.OrganizationID == organizationId).ToList().Select(p => p.DeviceID).ToList();
            });
            return result;
        }

        /// <summary>
        /// The organization's assets without their child rows: properties and measurements come as
        /// empty lists, the sensor as null, until LoadAssetDetailAsync.
        /// </summary>
        public async Task<IEnumerable<AssetExtendedResponse>> GetShrunkAssetsAsync(int? organizationId)
        {
            IEnumerable<AssetExtendedResponse> result = null;
            await InvokeQueryAsync(connection =>
            {
                result = connection.Table<AssetDb>().Where(p => p.OrganizationID == organizationId).Map<AssetExtendedResponse>();
            });
            return result;
        }

        /// <summary>
        /// Fills the asset's properties, measurements and sensor from its stored child rows.
        /// </summary>
        public async Task LoadAssetDetailAsync(AssetExtendedResponse asset)
        {
            var stored = await FindAsync(p => p.UniqueID == asset.UniqueID);
            if (stored != null)
            {
                asset.AssetProperties = stored.AssetProperties;
                asset.Measurements = stored.Measurements;
                asset.Sensor = stored.Sensor;
            }
        }
    }

    internal class AssetMapProfile : Profile
    {
        public AssetMapProfile()
        {
            this.CreateMapExt<AssetExtendedResponse, AssetDb>();
            this.CreateMapExt<AssetPropertyResponse, AssetPropertyResponseDb>();
            this.CreateMapExt<AssetMeasurementResponse, AssetMeasurementResponseDb>();
            this.CreateMapExt<SensorDetailsResponse, SensorDetailsResponseDb>();
        }
    }
}
