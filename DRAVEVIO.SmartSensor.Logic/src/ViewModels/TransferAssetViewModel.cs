/*
 * Builds menu items from the locally stored asset groups, preselects the asset's current group and
 * sends the chosen group to TransferAssetUseCase. The use case reports back through the two
 * explicit callbacks: success shows a message and navigates back, and failure shows the API error
 * under a localized title.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Moves the asset to another of the organization's asset groups (as the sync stored them), the
    /// asset's own group selected first; on success the page closes.
    /// </summary>
    public class TransferAssetViewModel : PageBaseViewModel, TransferAssetUseCase.ICallback
    {
        private readonly TransferAssetUseCase _transferAssetUseCase;
        private readonly AssetGroupRepository _assetGroupRepository;
        /// <summary>
        /// Cast from the navigation data in OnCreate. Its Asset supplies both the preselected group
        /// and the asset to move.
        /// </summary>
        private TransferAssetParameters _parameters;

        public TransferAssetViewModel(TransferAssetUseCase transferAssetUseCase, AssetGroupRepository assetGroupRepository)
        {
            _transferAssetUseCase = transferAssetUseCase;
            _assetGroupRepository = assetGroupRepository;
            CreateCommand(CmdTransferAsync);
        }

        public IEnumerable<IMenuItemModel> AssetGroupList
        {
            get => Get<IEnumerable<IMenuItemModel>>();
            private set => Set(value);
        }

        public IMenuItemModel SelectedAssetGroup
        {
            get => Get<IMenuItemModel>();
            set => Set(value);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            _parameters = (TransferAssetParameters)navigationData;
            // OrderBy is a stable sort, so groups with equal names keep the repository's order.
            var groups = (await _assetGroupRepository.GetAllAsync()).OrderBy(p => p.AssetGroupName);
            // Each item carries the group ID as its Id. ToList fixes the items, so the
            // preselection below and the view use the same objects; a lazy Select would create new
            // ones on each enumeration.
            AssetGroupList = groups.Select(p => new MenuItemModel(p.AssetGroupName, p.AssetGroupID, MenuItemType.Value)).ToList();
            // When the asset's group is not among the stored groups, nothing is selected and the
            // transfer command does nothing until the user picks one.
            SelectedAssetGroup = AssetGroupList.FirstOrDefault(p => p.Id == _parameters.Asset.AssetGroupID);
        }

        private async Task CmdTransferAsync()
        {
            // This also covers a tap before OnCreate has finished loading.
            if (SelectedAssetGroup == null)
                return;
            await _transferAssetUseCase.ExecuteAsync(new TransferAssetUseCase.Parameter { Asset = _parameters.Asset, AssetGroupID = SelectedAssetGroup.Id }, this);
        }

        void TransferAssetUseCase.ICallback.OnTransferSucces()
        {
            // The returned task is not awaited, and going back runs as the message's action.
            Popup.ShowSuccessMessageAndAutoHideAsync(Localization.GetString("Text_TransferAssetSuccess"), () => Navigation.GoBackAsync());
        }

        void TransferAssetUseCase.ICallback.OnTransferFail(ApiError error)
        {
            Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error.Message);
        }
    }
}
