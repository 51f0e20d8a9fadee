/*
 * Shows one asset picture at full size and lets the user mark it as the default picture or delete
 * it. Neither choice is carried out here: each is recorded as a flag on the
 * PictureDetailParameters object received as navigation data, and the page then navigates back so
 * the caller can read the flags. OnCreate casts the navigation data, sets the button state and
 * picture type, and starts InitPicture. InitPicture chooses the image in priority order: unsaved
 * bytes, confirmed bytes, the model's existing ImageSource when buttons are disabled, and
 * otherwise a download at the user's preferred size.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class PictureDetailViewModel : PageBaseViewModel
    {
        #region Private fields
        private readonly UserProfileRepository _userProfileRepository;
        /// <summary>
        /// The same object the caller passed in; the flags written to it are this page's only
        /// output.
        /// </summary>
        private PictureDetailParameters _parameters;
        #endregion

        #region Constructors
        public PictureDetailViewModel(
            UserProfileRepository userProfileRepository) : base(false)
        {
            _userProfileRepository = userProfileRepository;
            CreateCommand(CmdSetDefaultImageAsync);
            CreateCommand(CmdDeleteImageAsync);
        }
        #endregion

        #region Properties
        public ImageSource ImageSource
        {
            get => Get<ImageSource>();
            private set => Set(value);
        }

        /// <summary>
        /// Set only by the last two branches of InitPicture, when the chosen source is null; the
        /// byte-array branches leave it unchanged.
        /// </summary>
        public bool IsLoadingFailed
        {
            get => Get<bool>();
            private set => Set(value);
        }

        public AssetPictureType RequestedPictureType
        {
            get => Get<AssetPictureType>();
            private set => Set(value);
        }

        public bool AreButtonsEnabled
        {
            get => Get<bool>();
            private set => Set(value);
        }
        #endregion

        #region Commands
        private async Task CmdSetDefaultImageAsync()
        {
            // With no parameters the page still goes back, but no choice is recorded.
            if (_parameters != null)
                _parameters.ShouldBeSetAsDefault = true;
            await Navigation.GoBackAsync();
        }

        private async Task CmdDeleteImageAsync()
        {
            await Popup.ShowMessageAsync(title: null, message: Localization.GetString("AssetImage_DeletionWarning"),
                                         cancelText: Localization.GetString("Button_Cancel"), confirmText: Localization.GetString("Button_OK"),
                                         closedCallback: (DialogResult result) =>
                                         {
                                             // The delete flag is set only when the warning is
                                             // confirmed; cancelling stays on the page.
                                             if (result == DialogResult.Ok)
                                             {
                                                 if (_parameters != null)
                                                     _parameters.ShouldBeDeleted = true;
                                                 Navigation.GoBackAsync();
                                             }
                                         });
        }
        #endregion

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // A direct cast, so navigation data of any other type throws InvalidCastException;
            // null gives null, disabled buttons and no picture.
            _parameters = (PictureDetailParameters)navigationData;
            // Set first: InitPicture reads it to choose where the picture comes from.
            AreButtonsEnabled = _parameters?.ButtonsEnabled ?? false;
            if (_parameters != null)
            {
                RequestedPictureType = _parameters.RequestedPictureType;
                InitPicture();
            }
        }

        private async void InitPicture()
        {
            var pm = _parameters?.PictureModel;
            if (pm == null)
                return;

            if (pm.UnsavedFullSizePictureContent != null)
            {
                // The factory creates a new MemoryStream over the same byte array each time the
                // image source reads it, so the picture can be read more than once.
                ImageSource = ImageSource.FromStream(() => new System.IO.MemoryStream(pm.UnsavedFullSizePictureContent));
            }
            else if (pm.ConfirmedFullSizePictureContent != null)
            {
                ImageSource = ImageSource.FromStream(() => new System.IO.MemoryStream(pm.ConfirmedFullSizePictureContent));
            }
            else if (!AreButtonsEnabled)
            {
                ImageSource = _parameters.PictureModel.ImageSource;
                IsLoadingFailed = ImageSource == null;
            }
            else
            {
                // Otherwise the picture is fetched by its unique id for the given asset, at the
                // size stored in the user profile.
                string uniqueId = _parameters.PictureModel.UniqueId;
                PictureSize pictureSize = await _userProfileRepository.GetPreferredPictureSizeAsync();
                ImageSource = await PictureUtils.GetImageByIdAsync(_parameters.Asset, uniqueId, pictureSize);
                IsLoadingFailed = ImageSource == null;
            }
        }
    }

    /// <summary>
    /// The first three properties and ButtonsEnabled are inputs to the page; ShouldBeSetAsDefault
    /// and ShouldBeDeleted are written by its commands for the caller to read after returning.
    /// </summary>
    internal class PictureDetailParameters
    {
        public PictureModel PictureModel { get; set; }
        public AssetPictureType RequestedPictureType { get; set; }
        public AssetExtendedResponse Asset { get; set; }
        public bool ShouldBeSetAsDefault { get; set; }
        public bool ShouldBeDeleted { get; set; }
        public bool ButtonsEnabled { get; set; }
    }
}
