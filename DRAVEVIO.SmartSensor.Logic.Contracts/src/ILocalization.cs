/*
 * Contract for looking up text by key and switching the language by code.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface ILocalization
    {
        string GetString(string key);

        void ChangeLanguage(string languageCode);
    }
}
