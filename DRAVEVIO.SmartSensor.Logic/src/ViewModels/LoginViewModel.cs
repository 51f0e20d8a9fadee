using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Sign in: the sign-in service's id token is exchanged for the platform's session, then the
    /// asset list becomes the root page.
    /// </summary>
    public class LoginViewModel : PageBaseViewModel
    {
        public LoginViewModel() : base(isLoginRequired: false)
        {
            CreateCommand(CmdLoginAsync);
        }

        private async Task CmdLoginAsync()
        {
            var idToken = await AuthenticationService.LoginAsync();
            if (idToken == null)
                return;

            await Popup.ShowProgressAsync();
            var session = await ApiInvoker.InvokeAsync(AuthApi.Login(new LoginIdTokenRequest { IdToken = idToken })
                .OnFailure(e => Popup.ShowMessageAsync(Localization.GetString("Login_Failed_Title"), e.Message)));
            await Popup.HideProgressAsync();
            if (session == null)
                return;

            SessionStore.SetSession(session, session.UserName, idToken);
            LocalStorage.PutData("SessionExpired", false);
            // The sign-in's sync downloads the signed-in user's configuration data, not only the first user's.
            LocalStorage.PutData<DateTime?>("ConfigurationDate", null);
            await Navigation.GoPageAsRootAsync<IAssetListPage>(new AssetListViewModel.Parameters { IsSyncEnabled = true });
        }
    }
}
