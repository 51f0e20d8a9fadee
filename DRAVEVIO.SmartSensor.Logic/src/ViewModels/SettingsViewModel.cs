/*
 * Shows the user's settings and saves them through three use cases; two of them report back
 * through this class's callback methods. OnCreate fills the page from the local profile repository
 * and sets _isLoaded only at the end, so loading the stored unit standard is not sent to the
 * server as a change. A new unit standard goes out immediately, and on success the server's
 * profile replaces the stored one. Language and picture size are sent only when the save command
 * runs, together with the units of the stored profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The user's settings: the unit standard, saved as soon as another one is picked; the profile's
    /// language and picture size, saved by SaveProfile; and the deletion of the account.
    /// </summary>
    public class SettingsViewModel : PageBaseViewModel, MeasurementUnitStandardUseCase.ICallback, UpdateProfileUseCase.ICallback
    {
        private readonly MeasurementUnitStandardUseCase _measurementUnitStandardUseCase;
        private readonly UpdateProfileUseCase _updateProfileUseCase;
        private readonly DeleteUserUseCase _deleteUserUseCase;
        private readonly UserProfileRepository _userProfileRepo;
        /// <summary>
        /// False until OnCreate has set every value. While false, setting
        /// SelectedMeasurementUnitStandard only stores the value.
        /// </summary>
        private bool _isLoaded;

        public SettingsViewModel(
            MeasurementUnitStandardUseCase measurementUnitStandardUseCase,
            UpdateProfileUseCase updateProfileUseCase,
            DeleteUserUseCase deleteUserUseCase,
            UserProfileRepository userProfileRepository) : base(isSubModule: false)
        {
            _measurementUnitStandardUseCase = measurementUnitStandardUseCase;
            _updateProfileUseCase = updateProfileUseCase;
            _deleteUserUseCase = deleteUserUseCase;
            _userProfileRepo = userProfileRepository;

            CreateCommand(CmdSaveProfileAsync);
            CreateCommand(CmdDeleteAccountAsync);
        }

        public List<MeasurementUnitStandard> MeasurementUnitStandards { get; } = Enum.GetValues(typeof(MeasurementUnitStandard)).Cast<MeasurementUnitStandard>().ToList();

        /// <summary>
        /// Picking another standard sends it to the server at once.
        /// </summary>
        public MeasurementUnitStandard SelectedMeasurementUnitStandard
        {
            get => Get<MeasurementUnitStandard>();
            set
            {
                // The comparison uses the old value, read before Set. Setting a value before
                // loading finishes, or picking the standard already shown, sends nothing.
                var isChanged = _isLoaded && value != SelectedMeasurementUnitStandard;
                Set(value);
                // The discard drops the task, so the setter returns at once. The outcome arrives
                // only through OnSaveUserProfileSuccess or OnSaveUserProfileFail.
                if (isChanged)
                    _ = _measurementUnitStandardUseCase.ExecuteAsync(value, this);
            }
        }

        public string LanguageCode
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// Only these two sizes are offered, in this order.
        /// </summary>
        public List<PictureSize> PictureSizes { get; } = new List<PictureSize> { PictureSize.FullSize, PictureSize.ReducedSize };

        public PictureSize SelectedPictureSize
        {
            get => Get<PictureSize>();
            set => Set(value);
        }

        /// <summary>
        /// Shows the stored profile: the standard of its units (metric when it has none), its
        /// language and picture size.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            // The base setup runs before the awaits. Until they finish, _isLoaded stays false, so
            // a pick made meanwhile is stored but not sent.
            base.OnCreate(navigationData);

            var profile = await _userProfileRepo.GetUserProfileAsync();
            SelectedPictureSize = await _userProfileRepo.GetPreferredPictureSizeAsync();
            // Falls back from the profile's language to the locally stored "PreferredLanguage"
            // value, then to the configured default, each step only when the one before it is
            // null.
            LanguageCode = profile?.UserLanguage?.LanguageCode ?? LocalStorage.GetData<string>("PreferredLanguage") ?? Configuration.DefaultLanguage;
            // Only the first of the profile's measurement units is consulted. With no profile, no
            // units or a null first entry, Metric is shown.
            SelectedMeasurementUnitStandard = profile?.UserMeasurementUnits?.FirstOrDefault()?.MeasurementUnitStandard ?? MeasurementUnitStandard.Metric;
            // Set last, so the assignment above never triggers a server call.
            _isLoaded = true;
        }

        private async Task CmdSaveProfileAsync()
        {
            // Reads the profile again at save time, so units stored since the page opened are
            // included. A null profile or unit list sends null units. UseReducedSizeForPictures is
            // true only for ReducedSize.
            var profile = await _userProfileRepo.GetUserProfileAsync();
            await _updateProfileUseCase.ExecuteAsync(new UserProfileEditRequest
            {
                UserMeasurementUnits = profile?.UserMeasurementUnits?.Cast<UserMeasurementUnitRequest>().ToList(),
                SelectedLanguageCode = LanguageCode,
                UseReducedSizeForPictures = SelectedPictureSize == PictureSize.ReducedSize
            }, this);
        }

        private async Task CmdDeleteAccountAsync()
        {
            // No callback is passed, so this page shows no message for the deletion.
            await _deleteUserUseCase.ExecuteAsync();
        }

        #region MeasurementUnitStandardUseCase callback
        /// <summary>
        /// The stored profile takes the server's units of the new standard.
        /// </summary>
        public async void OnSaveUserProfileSuccess()
        {
            // Fetches the profile from the server and stores it with PutAfterCleanAsync before
            // showing the success message. CancellationToken.None means leaving the page does not
            // cancel the fetch.
            await ApiInvoker.InvokeAsync(UserProfileApi.GetUserProfile(CancellationToken.None)
                .OnSuccess(async profile => await _userProfileRepo.PutAfterCleanAsync(profile)));
            await Popup.ShowSuccessMessageAndAutoHideAsync(Localization.GetString("Text_SaveUserProfileSuccess"));
        }

        public async void OnSaveUserProfileFail(ApiError apiError)
        {
            // Only the error's message is shown, with no title.
            await Popup.ShowMessageAsync(apiError.Message);
        }
        #endregion

        #region UpdateProfileUseCase callback
        public async void OnUpdateSuccess()
        {
            await Popup.ShowSuccessMessageAndAutoHideAsync(Localization.GetString("Text_SaveUserProfileSuccess"));
        }

        public async void OnUpdateFail()
        {
            await Popup.ShowMessageAsync(Localization.GetString("Text_SaveUserProfileFail"));
        }

        public async void OnProfileDidNotChange()
        {
            // Passes a null title; the message hides by itself, like the success message.
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_ProfileDidNotChange"));
        }
        #endregion
    }
}
