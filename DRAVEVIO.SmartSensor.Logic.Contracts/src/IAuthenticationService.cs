/*
 * Contract for signing in, which yields a string, and signing out using a token hint.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface IAuthenticationService
    {
        Task<string> LoginAsync();

        Task LogoutAsync(string tokenHint);
    }
}
