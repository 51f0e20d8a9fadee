/*
 * The login page, laid out entirely by GenericPage.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public class LoginPage : GenericPage, ILoginPage
    {
    }
}
