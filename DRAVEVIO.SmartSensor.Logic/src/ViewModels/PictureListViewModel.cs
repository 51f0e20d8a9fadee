/*
 * Lists the asset's saved pictures and the not-yet-saved ones held in the navigation parameters,
 * filtered by the requested type. For each list entry, _sources records its picture type and its
 * unsaved parameter, if any. Taking a picture either uploads it through AddPictureForAssetUseCase,
 * whose success callback sets _isUploaded, or appends it to UnsavedPicturesResult. Either way it
 * becomes the image set's current image and the list is rebuilt. The detail page receives the
 * entry's type, and when it closes it may set the picture as image or delete it. An unsaved
 * picture is deleted from the parameter list, a saved one through the API and the local
 * repository, and every path ends with LoadPicturesAsync rebuilding _sources from scratch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// The asset's pictures of the requested type, saved and not yet saved. A taken picture is uploaded
    /// at once when the caller saves pictures, else it is added to UnsavedPicturesResult; the newest
    /// becomes the image set's picture. A picture opens in the picture detail, which can make it the
    /// image set's picture or delete it.
    /// </summary>
    public class PictureListViewModel : PageBaseViewModel, AddPictureForAssetUseCase.ICallback
    {
        private readonly ICameraService _camera;
        private readonly AddPictureForAssetUseCase _addPictureUseCase;
        private readonly AssetRepository _assetRepository;
        /// <summary>
        /// Keyed by the PictureModel instances of the current list and refilled on every load, so a
        /// model from an earlier load is no longer a key. Unsaved is null for pictures already
        /// stored with the asset.
        /// </summary>
        private readonly Dictionary<PictureModel, (AssetPictureType Type, AddPictureForAssetUseCase.Parameter Unsaved)> _sources =
            new Dictionary<PictureModel, (AssetPictureType, AddPictureForAssetUseCase.Parameter)>();
        private AssetPictureParameters _parameters;
        /// <summary>
        /// Set only by the success callback and reset before each upload, so an earlier success
        /// does not count for a later picture.
        /// </summary>
        private bool _isUploaded;

        public PictureListViewModel(ICameraService camera, AddPictureForAssetUseCase addPictureUseCase, AssetRepository assetRepository)
        {
            _camera = camera;
            _addPictureUseCase = addPictureUseCase;
            _assetRepository = assetRepository;
            CreateCommand(CmdTakePictureAsync);
            CreateCommand<PictureModel>(CmdOpenPictureAsync);
        }

        public List<PictureModel> Pictures
        {
            get => Get<List<PictureModel>>();
            private set => Set(value);
        }

        /// <summary>
        /// The single type given to new pictures: a Nameplate request gives nameplate images,
        /// anything else, Both included, gives asset images.
        /// </summary>
        private AssetPictureType PictureType => _parameters.RequestedPictureTypes == RequestedPictureTypes.Nameplate ? AssetPictureType.NameplateImage : AssetPictureType.AssetImage;

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _parameters = (AssetPictureParameters)navigationData;
            await LoadPicturesAsync();
        }

        private async Task CmdTakePictureAsync()
        {
            var content = await _camera.TakePictureAsync();
            // Null content leaves list and image untouched.
            if (content == null)
                return;
            var picture = new AddPictureForAssetUseCase.Parameter { Asset = _parameters.Asset, PictureType = PictureType, Content = content };
            if (_parameters.SavePictures)
            {
                _isUploaded = false;
                await Popup.ShowProgressAsync(Localization.GetString("Text_UploadPicture"));
                await _addPictureUseCase.ExecuteAsync(new[] { picture }, this);
                await Popup.HideProgressAsync();
                // After a failed upload the image and list stay as they were; the fail callback
                // has already shown its message.
                if (!_isUploaded)
                    return;
            }
            else
                (_parameters.UnsavedPicturesResult ??= new List<AddPictureForAssetUseCase.Parameter>()).Add(picture);
            SetImage(PictureType, FromContent(content));
            await LoadPicturesAsync();
        }

        private async Task CmdOpenPictureAsync(PictureModel picture)
        {
            await Navigation.GoPageAsync<IPictureDetailPage>(new PictureDetailParameters
            {
                PictureModel = picture,
                RequestedPictureType = _sources[picture].Type,
                Asset = _parameters.Asset,
                ButtonsEnabled = true
            }, async data => await OnPictureDetailClosedAsync((PictureDetailParameters)data));
        }

        private async Task OnPictureDetailClosedAsync(PictureDetailParameters detail)
        {
            var (type, unsaved) = _sources[detail.PictureModel];
            if (detail.ShouldBeSetAsDefault)
                SetImage(type, detail.PictureModel.ImageSource);
            if (detail.ShouldBeDeleted)
            {
                // An unsaved picture only leaves the result list, with no API call. A saved one
                // changes the local asset only when the API call returns true.
                if (unsaved != null)
                    _parameters.UnsavedPicturesResult.Remove(unsaved);
                else if (await ApiInvoker.InvokeAsync(AssetApi.DeletePicture(_parameters.Asset.AssetID, detail.PictureModel.UniqueId, type)))
                {
                    // Removed from the in-memory asset and written back, so both this list and the
                    // local store drop it.
                    _parameters.Asset.AssetPictures.RemoveAll(p => p.UniqueId == detail.PictureModel.UniqueId);
                    await _assetRepository.PutAsync(_parameters.Asset);
                }
            }
            await LoadPicturesAsync();
        }

        private void SetImage(AssetPictureType type, ImageSource image)
        {
            // Without an image set only the list changes.
            if (_parameters.AssetImageSet == null)
                return;
            if (type == AssetPictureType.NameplateImage)
                _parameters.AssetImageSet.NameplateImageSource = image;
            else
                _parameters.AssetImageSet.AssetImageSource = image;
        }

        /// <summary>
        /// The factory opens a new stream over the same bytes on every call, so the image can be
        /// loaded more than once.
        /// </summary>
        private static ImageSource FromContent(byte[] content) => ImageSource.FromStream(() => new MemoryStream(content));

        private async Task LoadPicturesAsync()
        {
            _sources.Clear();
            // Saved pictures come first, unsaved ones after; titles number them in that order, so
            // two saved and one unsaved give Picture 1 to Picture 3.
            var saved = (_parameters.Asset?.AssetPictures ?? new List<AssetPictureResponse>()).Where(p => IsRequested(p.PictureType))
                .Select(p => (Model: new PictureModel(p.UniqueId, _parameters.AssetTypeId), p.PictureType, Unsaved: (AddPictureForAssetUseCase.Parameter)null));
            var unsaved = (_parameters.UnsavedPicturesResult ?? new List<AddPictureForAssetUseCase.Parameter>()).Where(p => IsRequested(p.PictureType))
                .Select(p => (Model: new PictureModel(Guid.NewGuid().ToString(), _parameters.AssetTypeId) { UnsavedFullSizePictureContent = p.Content, ImageSource = FromContent(p.Content) }, p.PictureType, Unsaved: p));
            var pictures = new List<PictureModel>();
            foreach (var (model, type, picture) in saved.Concat(unsaved))
            {
                pictures.Add(model);
                model.Title = $"Picture {pictures.Count}";
                // Only saved pictures reach the lookup, which asks for the thumbnail path by
                // unique id and may yield null.
                model.ImageSource ??= await PictureUtils.GetImageByIdAsync(_parameters.Asset, model.UniqueId, PictureSize.Thumbnail);
                _sources[model] = (type, picture);
            }
            Pictures = pictures;
        }

        /// <summary>
        /// Both means every type except attachments; otherwise only PictureType matches.
        /// </summary>
        private bool IsRequested(AssetPictureType type) =>
            _parameters.RequestedPictureTypes == RequestedPictureTypes.Both ? type != AssetPictureType.Attachment : type == PictureType;

        void AddPictureForAssetUseCase.ICallback.OnPictureAddSuccess()
        {
            _isUploaded = true;
        }

        void AddPictureForAssetUseCase.ICallback.OnPictureAddFail()
        {
            // The message task is not awaited, so the callback returns at once.
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Dialog_Title_Retry_UploadPicture_Failed"));
        }

        /// <summary>
        /// A handled failure shows nothing and leaves _isUploaded false, so the picture is not
        /// added.
        /// </summary>
        void AddPictureForAssetUseCase.ICallback.OnPictureAddFailHandled()
        {
        }
    }
}
