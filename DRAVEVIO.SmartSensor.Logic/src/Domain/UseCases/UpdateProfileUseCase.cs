/*
 * Applies a profile edit request to the locally stored user profile and sends it to the server
 * only when something actually differs. On server success, the stored profile is replaced with the
 * merged copy. GetUpdatedProfileOrDefault changes the stored profile object in place and returns
 * it, or returns null when nothing changed. The callback then gets success, failure or no-change.
 * If there is no stored profile or the request is null, nothing runs and no callback fires.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
	public class UpdateProfileUseCase : IUseCase<UserProfileEditRequest, UpdateProfileUseCase.ICallback>
	{
		private readonly IApiInvoker _apiInvoker;
		private readonly ILocalization _localization;
		private readonly UserProfileRepository _userProfileRepo;

		public UpdateProfileUseCase(IApiInvoker apiInvoker, ILocalization localization, UserProfileRepository userProfileRepository)
		{
			_apiInvoker = apiInvoker;
			_localization = localization;
			_userProfileRepo = userProfileRepository;
		}
		
		public async Task ExecuteAsync(UserProfileEditRequest request, ICallback callback = null)
		{
			var userProfiles = await _userProfileRepo.GetAllAsync();
			// Only the first stored profile is used.
			var userProfile = userProfiles?.FirstOrDefault();
			if (userProfile != null && request != null)
			{
				var updatedProfile = GetUpdatedProfileOrDefault(userProfile, request);
				if (updatedProfile != null)
				{

					await _apiInvoker.InvokeAsync(UserProfileApi.UpdateUserProfile(request)
						.OnSuccess(async response =>
						{
							// The merged profile is written to the repository only after the
							// server accepts the edit.
							await _userProfileRepo.PutAfterCleanAsync(updatedProfile);
							callback?.OnUpdateSuccess();
						})
						.OnFailure(apiError =>
						{
							callback?.OnUpdateFail();
						})
					);
				}
				else
				{
					callback?.OnProfileDidNotChange();
				}
			}
		}

		public void Stop()
		{
		}
		
		private UserProfileResponse GetUpdatedProfileOrDefault(UserProfileResponse existedProfile, UserProfileEditRequest updateRequest)
		{
			bool isProfileUpdated = false;
			
			// Only unit groups already in the stored profile are compared, so a group that appears
			// only in the request is ignored. When the standards differ, both standard and symbol
			// are copied. A change to the symbol alone is not detected.
			foreach (var existedSetting in existedProfile.UserMeasurementUnits)
			{
				var updateSetting = updateRequest.UserMeasurementUnits.FirstOrDefault(p => p.MeasurementUnitGroupID == existedSetting.MeasurementUnitGroupID);
				if (updateSetting != null && updateSetting.MeasurementUnitStandard != existedSetting.MeasurementUnitStandard)
				{
					isProfileUpdated = true;
					existedSetting.MeasurementUnitStandard = updateSetting.MeasurementUnitStandard;
					existedSetting.MeasurementUnitSymbol = updateSetting.MeasurementUnitSymbol;
				}
			}

			// A missing stored language counts as a change. The display name is looked up under a
			// key built from the code, so code "de" gives "Language_de".
			if (existedProfile.UserLanguage == null || !existedProfile.UserLanguage.LanguageCode.Equals(updateRequest.SelectedLanguageCode))
			{
				isProfileUpdated = true;

				var langCode = updateRequest.SelectedLanguageCode;
				existedProfile.UserLanguage = new UserLanguageResponse
				{
					LanguageCode = langCode,
					LanguageName = _localization.GetString($"Language_{langCode}"),
				};
			}

			// A null request value means the picture size setting is left as is.
			if (existedProfile.UseReducedSizeForPictures != updateRequest.UseReducedSizeForPictures && updateRequest.UseReducedSizeForPictures.HasValue)
			{
				isProfileUpdated = true;
				existedProfile.UseReducedSizeForPictures = updateRequest.UseReducedSizeForPictures.Value;
			}

			return isProfileUpdated ? existedProfile : null;
		}
		
		public interface ICallback
		{
			void OnUpdateSuccess();
			void OnUpdateFail();
			void OnProfileDidNotChange();
		}
	}
}
