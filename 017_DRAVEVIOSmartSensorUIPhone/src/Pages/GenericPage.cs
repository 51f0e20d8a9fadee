using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    /// <summary>
    /// Lays out a view model plainly: its writable texts as entries, its other values as labels, its
    /// commands as buttons; laid out again whenever a value changes. Without a view model it shows
    /// its title.
    /// </summary>
    public class GenericPage : ContentPage
    {
        private bool _refreshPosted;
        private object _navigationData;

        public GenericPage()
        {
            Title = Regex.Replace(Regex.Replace(GetType().Name, "Page$", string.Empty), "(?<=[a-z])(?=[A-Z])", " ");
            Content = new ScrollView { Content = Layout };
        }

        /// <summary>
        /// The view model's type name: XxxPage -> XxxViewModel.
        /// </summary>
        public virtual string ViewModelName => Regex.Replace(GetType().Name, "Page$", "ViewModel");

        /// <summary>
        /// What the page was opened with; the closed callback gets it back.
        /// </summary>
        public object NavigationData
        {
            get => _navigationData;
            set
            {
                _navigationData = value;
                Refresh();
            }
        }

        protected StackLayout Layout { get; } = new StackLayout();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext is INotifyPropertyChanged viewModel)
                viewModel.PropertyChanged += (s, e) => PostRefresh();
            Refresh();
        }

        protected override bool OnBackButtonPressed()
        {
            if (BindingContext is IPageViewModel viewModel)
                viewModel.OnBackRequested();
            else
                DependencyManager.Resolve<INavigationManager>().GoBackAsync();
            return true;
        }

        protected virtual void Refresh()
        {
            Layout.Children.Clear();
            var viewModel = BindingContext;
            if (viewModel == null)
                return;
            foreach (var property in Values(viewModel.GetType()))
            {
                object value;
                try { value = property.GetValue(viewModel); }
                catch (TargetInvocationException) { continue; }
                if (property.PropertyType == typeof(string) && property.SetMethod?.IsPublic == true)
                {
                    var entry = new Entry { Placeholder = property.Name, Text = (string)value };
                    entry.TextChanged += (s, e) => property.SetValue(viewModel, e.NewTextValue);
                    Layout.Children.Add(entry);
                }
                else if (value is IEnumerable items && !(value is string))
                    Layout.Children.Add(new Label { Text = $"{property.Name}: {string.Join(", ", items.Cast<object>())}" });
                else
                    Layout.Children.Add(new Label { Text = $"{property.Name}: {value}" });
            }
            foreach (var command in (viewModel as IPageViewModel)?.Commands ?? new Dictionary<string, System.Windows.Input.ICommand>())
                Layout.Children.Add(new Button { Text = command.Key, Command = command.Value });
        }

        protected void PostRefresh()
        {
            if (_refreshPosted)
                return;
            _refreshPosted = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                _refreshPosted = false;
                Refresh();
            });
        }

        /// <summary>
        /// A property of the navigation data, which is read by name since its class is the caller's.
        /// </summary>
        protected object Data(string name) => NavigationData?.GetType().GetProperty(name)?.GetValue(NavigationData);

        private static IEnumerable<PropertyInfo> Values(System.Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType.Assembly == type.Assembly && p.GetIndexParameters().Length == 0 && p.Name != nameof(IPageViewModel.Commands));
    }
}
