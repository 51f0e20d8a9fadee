using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class UserProfileRepository : SqlCascadeRepository<UserProfileResponse, UserProfileDb>
    {
        protected override Profile ProvideMapProfile() => new UserProfileMapProfile();

        /// <summary>
        /// Only the first stored profile is returned, or null when none exists.
        /// </summary>
        public async Task<UserProfileResponse> GetUserProfileAsync(DatabaseLocation database = DatabaseLocation.Default)
        {
            var profiles = await GetAllAsync(database);
            return profiles.FirstOrDefault();
        }

        /// <summary>
        /// This reads only the Default database. It returns ReducedSize only when the first profile
        /// has the flag set to true. No profile, or a false or null flag, gives FullSize.
        /// </summary>
        public async Task<PictureSize> GetPreferredPictureSizeAsync()
        {
            var profiles = await GetAllAsync(DatabaseLocation.Default);
            return profiles.FirstOrDefault()?.UseReducedSizeForPictures == true
                ? PictureSize.ReducedSize
                : PictureSize.FullSize;
        }
    }

    internal class UserProfileMapProfile : Profile
    {
        public UserProfileMapProfile()
        {
            this.CreateMapExt<UserMeasurementUnitResponse, UserMeasurementUnitDb>(true);
            this.CreateMapExt<UserProfileResponse, UserProfileDb>(true);
        }
    }
}
