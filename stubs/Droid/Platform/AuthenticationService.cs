// Android host stand-in: the sign-in browser step. On a phone a browser page of the sign-in server
// asks for the account; here a plain page does, and the id token is built from the email typed in.
using System;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class AuthenticationService : IAuthenticationService
    {
        /// <summary>
        /// The id token for the email typed into the sign-in page; null when the user cancels.
        /// </summary>
        public Task<string> LoginAsync()
        {
            var result = new TaskCompletionSource<string>();
            Device.BeginInvokeOnMainThread(async () =>
            {
                var email = new Entry { Placeholder = "Email" };
                var page = new ContentPage { Title = "Sign in", Content = new StackLayout { Children = { email, new Entry { Placeholder = "Password", IsPassword = true } } } };
                var navigation = Application.Current.MainPage.Navigation;
                async Task Close(string token)
                {
                    await navigation.PopModalAsync(false);
                    result.TrySetResult(token);
                }
                ((StackLayout)page.Content).Children.Add(new Button { Text = "Sign in", Command = new Command(async () => await Close(string.IsNullOrEmpty(email.Text) ? null : IdToken(email.Text))) });
                ((StackLayout)page.Content).Children.Add(new Button { Text = "Cancel", Command = new Command(async () => await Close(null)) });
                await navigation.PushModalAsync(page, false);
            });
            return result.Task;
        }

        public Task LogoutAsync(string tokenHint)
        {
            Console.WriteLine($"(browser opens {Configuration.LogoutUri})");
            return Task.CompletedTask;
        }

        /// <summary>
        /// An unsigned token of the sign-in server's form: header.claims.signature, base64url.
        /// </summary>
        private static string IdToken(string email)
        {
            var claims = new
            {
                iss = Configuration.Issuer,
                aud = Configuration.AuthClientId,
                sub = email,
                email,
                iat = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                exp = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()
            };
            return $"{Base64Url(new { alg = "none", typ = "JWT" })}.{Base64Url(claims)}.";
        }

        private static string Base64Url(object value) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(value))).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}
