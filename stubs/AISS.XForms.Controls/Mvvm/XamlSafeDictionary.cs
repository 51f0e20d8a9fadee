// Replacement of the outside library AISS.XForms.Controls, written from its callers.
using System.Collections.Generic;

namespace AISS.XForms.Controls.Mvvm
{
    /// <summary>
    /// A dictionary whose indexer gives the default value for a missing key instead of throwing,
    /// so a XAML binding to a key that is not there stays empty.
    /// </summary>
    public class XamlSafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDictionary<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get => TryGetValue(key, out var value) ? value : default;
            set => base[key] = value;
        }

        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            get => this[key];
            set => this[key] = value;
        }
    }
}
