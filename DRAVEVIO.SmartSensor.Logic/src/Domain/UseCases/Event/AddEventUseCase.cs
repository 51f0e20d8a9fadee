/*
 * Looks up the comment subtypes for the asset's type in the first package drop and shows the
 * add-event popup with them. On confirmation it posts a comment event for the asset while a
 * progress indicator is shown. On success the returned event is stored in the event repository and
 * passed to the callback; on failure an error message is shown.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event
{
    /// <summary>
    /// Asks for a comment event (subtype and description) on the asset, posts it and stores the
    /// returned event, where the event card reads the open events from.
    /// </summary>
    public class AddEventUseCase : IUseCase<AddEventUseCase.Parameter, AddEventUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly EventRepository _eventRepo;

        public AddEventUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization, PackageDropRepository packageDropRepository, EventRepository eventRepository)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _packageDropRepo = packageDropRepository;
            _eventRepo = eventRepository;
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            // Only the first package drop is searched; a missing drop, a missing type list or no
            // matching type leaves assetType null.
            var assetType = (await _packageDropRepo.GetAllAsync()).FirstOrDefault()?.AssetTypes?.FirstOrDefault(p => p.AssetTypeID == parameter.Asset.AssetType);
            List<EventLogSubTypeResponse> subtypes = null;
            // With no asset type or no subtype map, the null-conditional call is skipped and
            // subtypes stays null.
            assetType?.EventLogSubTypes?.TryGetValue(EventLogType.Comment, out subtypes);
            // The popup always receives a list, empty when no subtypes were found.
            await _popup.ShowAddEventPopupAsync(subtypes ?? new List<EventLogSubTypeResponse>(), async (result, description, subTypeId) =>
            {
                // A dismissed popup posts nothing and shows no progress indicator.
                if (result != DialogResult.Confirm)
                    return;
                await _popup.ShowProgressAsync();
                // The event type is always Comment; the subtype is whatever the popup chose.
                var request = new EventLogAddRequest { AssetID = parameter.Asset.AssetID, EventTypeID = (int)EventLogType.Comment, EventLogDescription = description, EventLogSubTypeID = subTypeId };
                await _apiInvoker.InvokeAsync(EventLogApi.AddEvent(request)
                    .OnSuccess(async response =>
                    {
                        // The event is stored before the callback runs, so it is already in the
                        // repository when the callback sees it.
                        await _eventRepo.PutAsync(response);
                        callback?.OnAddEventSuccess(response);
                    })
                    .OnFailure(error => _popup.ShowMessageAsync(_localization.GetString("Text_Error"), error.Message ?? _localization.GetString("Error_Common"))));
                // Hides the indicator after either result.
                await _popup.HideProgressAsync();
            });
        }

        public void Stop()
        {
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnAddEventSuccess(EventLogResponse response);
        }
    }
}
