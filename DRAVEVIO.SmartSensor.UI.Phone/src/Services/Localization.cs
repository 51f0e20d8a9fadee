using System.Collections.Generic;
using System.IO;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.UI.Phone.Services
{
    /// <summary>
    /// The strings of Resources/Strings.txt (key=text lines). Only English is shipped, so every
    /// language gives these. A missing key gives null, as the callers that fall back to a name of
    /// their own expect.
    /// </summary>
    public class Localization : ILocalization
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        public Localization()
        {
            using (var reader = new StreamReader(typeof(Localization).Assembly.GetManifestResourceStream("Strings.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var split = line.IndexOf('=');
                    if (split > 0 && !line.StartsWith("#"))
                        _strings[line.Substring(0, split)] = line.Substring(split + 1).Replace("\\n", "\n");
                }
            }
        }

        public string GetString(string key) => key != null && _strings.TryGetValue(key, out var text) ? text : null;

        public void ChangeLanguage(string languageCode)
        {
        }
    }
}
