using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using AISS.XForms.Controls.Mvvm;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    /// <summary>
    /// Lays out a view model plainly: its writable texts as entries, its other values as labels, its
    /// commands as buttons; laid out again whenever a value changes. A list shows a row per item, with
    /// a button for each command that takes such an item, and is laid out again when its items change; a
    /// command that takes an enum gets a button per member, one that takes a text none (the page that
    /// knows its values lays it out); a SelectedX value is a picker over the list XList or Xs. Without a
    /// view model it shows its title.
    /// </summary>
    public class GenericPage : ContentPage
    {
        private readonly HashSet<object> _watched = new HashSet<object>();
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
            if (BindingContext != null)
                Lay(BindingContext, (BindingContext as IPageViewModel)?.Commands ?? new Dictionary<string, ICommand>());
        }

        /// <summary>
        /// Adds the values of the view model (or of a part of it) and the given commands to the layout.
        /// </summary>
        protected void Lay(object viewModel, IDictionary<string, ICommand> commands)
        {
            var listed = new List<Type>();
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
                else if (property.PropertyType != typeof(string) && ItemType(property.PropertyType) is Type itemType)
                {
                    listed.Add(itemType);
                    Watch(value);
                    Layout.Children.Add(new Label { Text = $"{property.Name}:" });
                    foreach (var item in (value as IEnumerable)?.Cast<object>().Where(i => i != null) ?? Enumerable.Empty<object>())
                    {
                        Layout.Children.Add(new Label { Text = $"- {ItemText(item)}" });
                        foreach (var command in commands.Where(c => ParameterType(c.Value)?.IsInstanceOfType(item) == true))
                            Layout.Children.Add(new Button { Text = $"{command.Key} {ItemText(item)}", Command = command.Value, CommandParameter = item });
                    }
                }
                else if (Choices(viewModel, property) is List<object> choices)
                {
                    var picker = new Picker { Title = property.Name, ItemsSource = choices.Select(ItemText).ToList(), SelectedIndex = choices.IndexOf(value) };
                    picker.SelectedIndexChanged += (s, e) => property.SetValue(viewModel, picker.SelectedIndex < 0 ? null : choices[picker.SelectedIndex]);
                    Layout.Children.Add(picker);
                }
                else
                    Layout.Children.Add(new Label { Text = $"{property.Name}: {(value == null ? null : ItemText(value))}" });
            }
            foreach (var command in commands)
            {
                var type = ParameterType(command.Value);
                if (type != null && (listed.Any(type.IsAssignableFrom) || type == typeof(string)))
                    continue;
                var members = type?.IsEnum == true ? Enum.GetValues(type).Cast<object>() : new object[] { null };
                foreach (var member in members)
                    Layout.Children.Add(new Button { Text = $"{command.Key} {member}".Trim(), Command = command.Value, CommandParameter = member });
            }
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
        /// A list or values that change without the view model telling; the page lays out again when they do.
        /// </summary>
        protected void Watch(object source)
        {
            if (source == null || !_watched.Add(source))
                return;
            if (source is INotifyCollectionChanged collection)
                collection.CollectionChanged += (s, e) => PostRefresh();
            if (source is INotifyPropertyChanged values)
                values.PropertyChanged += (s, e) => PostRefresh();
        }

        /// <summary>
        /// A property of the navigation data, which is read by name since its class is the caller's.
        /// </summary>
        protected object Data(string name) => NavigationData?.GetType().GetProperty(name)?.GetValue(NavigationData);

        private static IEnumerable<PropertyInfo> Values(System.Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType.Assembly == type.Assembly && p.GetIndexParameters().Length == 0 && p.Name != nameof(IPageViewModel.Commands));

        /// <summary>
        /// What a writable SelectedX value is picked from: the items of the list XList or Xs; else null.
        /// </summary>
        private static List<object> Choices(object viewModel, PropertyInfo property)
        {
            var name = property.Name.StartsWith("Selected") && property.SetMethod?.IsPublic == true ? property.Name.Substring("Selected".Length) : null;
            var list = name == null ? null : viewModel.GetType().GetProperty(name + "List") ?? viewModel.GetType().GetProperty(name + "s");
            return (list?.GetValue(viewModel) as IEnumerable)?.Cast<object>().Where(property.PropertyType.IsInstanceOfType).ToList();
        }

        /// <summary>
        /// The item type of a list type, or null.
        /// </summary>
        private static Type ItemType(Type type) =>
            type.GetInterfaces().Append(type).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0]
            ?? (typeof(IEnumerable).IsAssignableFrom(type) ? typeof(object) : null);

        /// <summary>
        /// The argument type of a RelayCommand&lt;T&gt;; null for a command without an argument of its own.
        /// </summary>
        protected static Type ParameterType(ICommand command)
        {
            for (var type = command.GetType(); type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(RelayCommand<>))
                    return type.GetGenericArguments()[0] == typeof(object) ? null : Nullable.GetUnderlyingType(type.GetGenericArguments()[0]) ?? type.GetGenericArguments()[0];
            return null;
        }

        /// <summary>
        /// An item's own text, else its first name of these that has a value; a field as its name, value and unit.
        /// </summary>
        protected static string ItemText(object item)
        {
            if (item.GetType().GetMethod(nameof(ToString), Type.EmptyTypes).DeclaringType != typeof(object))
                return item.ToString();
            if (item is DashboardDataField field)
                return $"{field.Name}: {field.Value} {field.Metric}".TrimEnd();
            return new[] { "Name", "Label", "DisplayName", "PropertyName", "AssetName", "DeviceName", "DeviceUID", "Title", "Type" }
                .Select(name => item.GetType().GetProperties().FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0)?.GetValue(item)?.ToString()).FirstOrDefault(text => !string.IsNullOrEmpty(text)) ?? item.ToString();
        }
    }
}
