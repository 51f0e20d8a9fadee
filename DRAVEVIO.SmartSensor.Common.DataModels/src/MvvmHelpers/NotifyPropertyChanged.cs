/*
 * Base for change notification that raises PropertyChanged through
 * PlatformFeaturesContainer.Instance.InvokeOnMainThread, passing the old value in
 * PropertyChangedExtEventArgs.
 */
using System.ComponentModel;

namespace DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers
{
    public class NotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name, object oldValue = null)
        {
            // Nothing is queued without subscribers; the handler is read again inside the callback
            // because it may be gone by then.
            if (PropertyChanged != null)
            {
                PlatformFeaturesContainer.Instance.InvokeOnMainThread(() =>
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedExtEventArgs(name, oldValue));
                });
            }
        }
    }
}
