/*
 * A string-keyed value store behind properties: Get and Set default to the calling property's
 * name, and each write raises PropertyChanged with that name and the previous value.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers
{
    public class ObservableDictionary : ObservableDictionary<object>
    {
    }

    public class ObservableDictionary<T> : NotifyPropertyChanged where T : class
    {
        private readonly Dictionary<string, T> _dictionary = new Dictionary<string, T>();

        /// <summary>
        /// Reads the entry named by the caller; a missing entry, a null name or a value not of type
        /// T2 gives default.
        /// </summary>
        public T2 Get<T2>([CallerMemberName] string propertyName = null) where T2 : T
        {
            var value = propertyName == null ? default(T) : this[propertyName];
            return value is T2 result ? result : default(T2);
        }

        public void Set<T2>(T2 value, [CallerMemberName] string propertyName = null) where T2 : T
        {
            if (propertyName != null)
                this[propertyName] = value;
        }

        private void InvokeMapChanged(string key, object oldValue)
        {
            OnPropertyChanged(key, oldValue);
        }

        /// <summary>
        /// Keys are keyObj.ToString(); a null key reads default, and a write with one is dropped.
        /// </summary>
        private T this[object keyObj]
        {
            get
            {
                if (keyObj != null)
                {
                    string key = keyObj.ToString();
                    if (_dictionary.ContainsKey(key))
                        return _dictionary[key];
                }
                return default(T);
            }
            set
            {
                if (keyObj != null)
                {
                    string key = keyObj.ToString();
                    // Replacing raises a notification even when the new value equals the old one.
                    if (_dictionary.ContainsKey(key))
                    {
                        var oldValue = _dictionary[key];
                        _dictionary[key] = value;
                        InvokeMapChanged(key, oldValue);
                    }
                    else
                    {
                        Add(key, value);
                    }
                }
            }
        }

        private void Add(string key, T value)
        {
            // A first write reports a null old value, the same as replacing a stored null.
            _dictionary.Add(key, value);
            InvokeMapChanged(key, null);
        }
    }
}
