// Android host stand-in: the app's preferences, kept as a JSON file in the app's data folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    [SingleInstance]
    public class LocalStorage : ILocalStorage
    {
        private readonly string _file = Path.Combine(SqlitePlatformProvider.GetDataFolder(), "LocalStorage.json");
        private readonly Dictionary<string, JsonElement> _data;

        public LocalStorage()
        {
            _data = File.Exists(_file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(_file)) : new Dictionary<string, JsonElement>();
        }

        public T GetData<T>(string key)
        {
            lock (_data)
                return _data.TryGetValue(key, out var value) ? value.Deserialize<T>() : default;
        }

        public void PutData<T>(string key, T data)
        {
            lock (_data)
            {
                _data[key] = JsonSerializer.SerializeToElement(data);
                File.WriteAllText(_file, JsonSerializer.Serialize(_data));
            }
        }
    }
}
