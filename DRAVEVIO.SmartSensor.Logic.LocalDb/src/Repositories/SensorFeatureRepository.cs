/*
 * Stores sensor feature requests and merges each incoming request with the one saved for the same
 * sensor, keeping only the newest value per feature key. The map profile tells the base repository
 * how to convert requests and feature values to rows.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class SensorFeatureRepository : SqlCascadeRepository<SensorFeatureRequest, SensorFeatureDb>
    {
        protected override Profile ProvideMapProfile() => new SensorFeatureMapProfile();

        public async Task AddOrUpdateAsync(SensorFeatureRequest newRequest)
        {
            // The lookup is by sensor identifier, so at most one stored request per sensor is
            // merged.
            var currentRequest = await FindAsync(p => p.SensorIdentifier == newRequest.SensorIdentifier);
            if (currentRequest != null)
                newRequest.Features = ConcatSensorFeatures(newRequest.Features, currentRequest.Features);
            
            // The merged request is written whole; with no stored match it is written unchanged.
            await PutAsync(newRequest);
        }

        private IList<SensorFeatureValueRequest> ConcatSensorFeatures(IList<SensorFeatureValueRequest> features1, IList<SensorFeatureValueRequest> features2)
        {
            return EnumerableUtils.Concat<SensorFeatureValueRequest>(features1, features2)
                .GroupBy(p => p.FeatureKey)
                .Select(p => p.OrderByDescending(p2 => p2.TimeStamp).FirstOrDefault())
                .ToList();
        }
    }

    internal class SensorFeatureMapProfile : Profile
    {
        public SensorFeatureMapProfile()
        {
            this.CreateMapExt<SensorFeatureDb, SensorFeatureRequest>(true);
            this.CreateMapExt<SensorFeatureValueRequest, SensorFeatureValueRequestDb>(false).ConvertUsing(new SensorFeatureValueConverter());
            this.CreateMapExt<SensorFeatureValueRequestDb, SensorFeatureValueRequest>(false).ConvertUsing(new SensorFeatureValueConverter());
        }
    }
}
