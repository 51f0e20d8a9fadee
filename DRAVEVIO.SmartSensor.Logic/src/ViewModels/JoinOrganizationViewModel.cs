/*
 * Joins an organization by name or through a member's email, both going through JoinAsync with a
 * user API call. A null result ends the command after the failure handler has shown the error.
 * Otherwise the session's organization fields are overwritten and stored again with the existing
 * email and token. The page then either goes back to where the menu opened it or sets the asset
 * list as the new root.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Joins the organization of the given name, or the organization of the member with the given
    /// email address. The session then carries the joined organization, which the menu shows.
    /// </summary>
    public class JoinOrganizationViewModel : PageBaseViewModel
    {
        private bool _isFromMainMenu;

        public JoinOrganizationViewModel() : base(isSubModule: false)
        {
            CreateCommand(CmdJoinViaNameAsync);
            CreateCommand(CmdJoinViaEmailAsync);
        }

        public string OrganizationName
        {
            get => Get<string>();
            set => Set(value);
        }

        public string EmailAddress
        {
            get => Get<string>();
            set => Set(value);
        }

        /// <summary>
        /// The navigation data tells whether the page was opened from the main menu.
        /// </summary>
        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // Anything that is not a boxed bool, null included, counts as false.
            _isFromMainMenu = navigationData as bool? ?? false;
        }

        private Task CmdJoinViaNameAsync() =>
            JoinAsync(UserApi.JoinOrganizationViaName(new JoinOrganizationViaNameRequest(OrganizationName)));

        private Task CmdJoinViaEmailAsync() =>
            JoinAsync(UserApi.JoinOrganizationViaEmail(new JoinOrganizationViaEmailRequest(EmailAddress)));

        private async Task JoinAsync(IApiCall<UserOrganizationResponse> joinCall)
        {
            await Popup.ShowProgressAsync();
            // The failure handler is attached before invoking, so the error is shown there. The
            // progress popup is hidden on both outcomes before the result is checked.
            var organization = await ApiInvoker.InvokeAsync(joinCall.OnFailure(e => Popup.ShowMessageAsync(e.Message)));
            await Popup.HideProgressAsync();
            if (organization == null)
                return;

            // The session object is changed in place and then passed to SetSession, reusing the
            // stored email address and token unchanged.
            var session = SessionStore.AuthSession;
            session.OrganizationID = organization.OrganizationID;
            session.OrganizationName = organization.OrganizationName;
            session.IsPrivateOrganization = organization.IsPrivateOrgarnization;
            SessionStore.SetSession(session, SessionStore.EmailAddress, SessionStore.OidcToken);

            await Popup.ShowSuccessMessageAndAutoHideAsync(string.Format(Localization.GetString("Text_JoinOrganizationSuccess"), organization.OrganizationName));
            // From the menu the page returns to it; otherwise the asset list replaces the
            // navigation stack as root.
            if (_isFromMainMenu)
                await Navigation.GoBackAsync();
            else
                await Navigation.GoPageAsRootAsync<IAssetListPage>();
        }
    }
}
