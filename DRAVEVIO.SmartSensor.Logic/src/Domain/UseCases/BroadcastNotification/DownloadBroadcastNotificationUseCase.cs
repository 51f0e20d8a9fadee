/*
 * Picks from the user profile the first broadcast message whose time window contains the current
 * UTC time and whose content is not empty. If there is none, or its ID equals the one saved as
 * last shown, the callback gets a cancel. Otherwise the base64 content is decoded, the ID is
 * saved, success is reported and the popup is shown with the bytes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.BroadcastNotification
{
    /// <summary>
    /// Shows the current broadcast notice of the user profile once; the notice's content comes
    /// with the profile. Without a current, unseen notice the download is cancelled.
    /// </summary>
    public class DownloadBroadcastNotificationUseCase : IUseCase<object, DownloadBroadcastNotificationUseCase.ICallback>
    {
        /// <summary>
        /// Local storage key that holds the ID of the last message shown.
        /// </summary>
        private const string LastShownKey = "BroadcastMessageShown";
        private readonly UserProfileRepository _userProfileRepository;
        private readonly ILocalStorage _localStorage;
        private readonly IPopupManager _popup;

        public DownloadBroadcastNotificationUseCase(UserProfileRepository userProfileRepository, ILocalStorage localStorage, IPopupManager popup)
        {
            _userProfileRepository = userProfileRepository;
            _localStorage = localStorage;
            _popup = popup;
        }

        public async Task ExecuteAsync(object parameter, ICallback callback = null)
        {
            var profile = await _userProfileRepository.GetUserProfileAsync();
            var now = DateTime.UtcNow;
            // Both ends of the window are inclusive; a null profile or message list yields no
            // message.
            var message = profile?.BroadcastMessages?.FirstOrDefault(m => m.StartDate <= now && now <= m.EndDate && !string.IsNullOrEmpty(m.MessageContent));
            // Only the last shown ID is kept, so an older message that becomes current again after
            // another one can be shown a second time.
            if (message == null || _localStorage.GetData<int?>(LastShownKey) == message.BroadcastMessageID)
            {
                callback?.OnDownloadFileCancel();
                return;
            }

            callback?.OnDownloadFileStart();
            byte[] content;
            try
            {
                content = Convert.FromBase64String(message.MessageContent);
            }
            catch (FormatException ex)
            {
                // Content that is not valid base64 is reported as an Unknown API error, and the ID
                // is not saved, so the next run tries again.
                callback?.OnDownloadFileFail(new ApiError(ApiErrorCode.Unknown, ex.Message));
                return;
            }
            // The ID is saved before the popup opens, so the message counts as shown even if the
            // popup fails.
            _localStorage.PutData(LastShownKey, message.BroadcastMessageID);
            callback?.OnDownloadFileSuccess();
            await _popup.ShowBroadcastNotificationPopupAsync(content);
        }

        public void Stop()
        {
        }

        public interface ICallback
        {
            void OnDownloadFileStart();
            void OnDownloadFileCancel();
            void OnDownloadFileSuccess();
            void OnDownloadFileFail(ApiError error);
        }
    }
}
