using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    public class LoginPage : ContentPage, ILoginPage
    {
        public LoginPage()
        {
            Title = "Login";
        }
    }
}
