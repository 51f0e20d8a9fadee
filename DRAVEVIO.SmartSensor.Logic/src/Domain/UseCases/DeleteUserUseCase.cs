using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Use case to delete the current user
    /// </summary>
    public class DeleteUserUseCase : IUseCase<object, DeleteUserUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _session;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        /// <summary>
        /// DeleteUserUseCase constructor
        /// </summary>
        /// <param name="apiInvoker">The apiInvoker</param>
        /// <param name="session">The session</param>
        /// <param name="navigation">The navigation manager</param>
        /// <param name="popup">The popup</param>
        /// <param name="localization">The localization</param>
        public DeleteUserUseCase(IApiInvoker apiInvoker, ISessionStore session, INavigationManager navigation, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _session = session;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;
        }

        /// <summary>
        /// Executes the use case
        /// </summary>
        /// <param name="input">Input</param>
        /// <param name="callback">The callback when success</param>
        /// <returns>The completed task</returns>
        public async Task ExecuteAsync(object input = null, ICallback callback = null)
        {
            await _popup.ShowMessageAsync(_localization.GetString("Title_DeleteAccount"), _localization.GetString("Text_DeleteUserMessage"), _localization.GetString("Button_Cancel"), _localization.GetString("Button_Ok"),
                async result =>
                {
                    // Right is the OK button. Cancel ends the flow without any API call.
                    if (result == DialogResult.Confirm)
                    {
                        // The progress popup is hidden on both the success and failure paths. The
                        // failure handler hides it before showing the error message.
                        await _popup.ShowProgressAsync();
                        // The handlers are async lambdas; InvokeAsync awaits them, so navigation and
                        // the callbacks have finished when it completes.
                        await _apiInvoker.InvokeAsync(UserApi.DeleteUser()
                            .OnSuccess(
                                async response =>
                                {
                                    await _popup.HideProgressAsync();
                                    // The session is cleared before the login page becomes root,
                                    // so that page starts with no signed-in user.
                                    _session.ClearSession();
                                    await _navigation.GoPageAsRootAsync<ILoginPage>();
                                    // The caller is notified last, after the navigation stack has
                                    // already been replaced by the login page.
                                    callback?.OnDeleteUserSuccess();
                                })
                            .OnFailure(
                                async apiError =>
                                {
                                    await _popup.HideProgressAsync();
                                    // The raw API error message is shown as is. The caller's error
                                    // callback fires only after that popup task completes.
                                    await _popup.ShowMessageAsync(apiError.Message);
                                    callback?.OnDeleteUserError(apiError);
                                }));
                    }
                }
            );
        }

        /// <summary>
        /// Stops the use case
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// DeleteUserUseCase callback
        /// </summary>
        public interface ICallback
        {
            /// <summary>
            /// OnDeleteUserSuccess
            /// </summary>
            void OnDeleteUserSuccess();

            /// <summary>
            /// OnDeleteUserError
            /// </summary>
            /// <param name="error">The error</param>
            void OnDeleteUserError(ApiError error);
        }
    }
}
