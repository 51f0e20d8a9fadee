/*
 * A ContentPage that stacks controls in the order its Add methods are called, below the message
 * label the constructor places first. Callers get the Entry and Picker back, so they can read
 * their values after the user acts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Popups
{
    /// <summary>
    /// A popup as a plain modal page: title, message, entries, pickers and buttons. Back runs
    /// Dismissed, when the popup may be dismissed.
    /// </summary>
    public class PopupPage : ContentPage, IDialogPopup
    {
        private readonly Label _message = new Label();
        private readonly StackLayout _layout = new StackLayout();

        public PopupPage(string title, string message)
        {
            Title = title;
            _message.Text = message;
            _layout.Children.Add(_message);
            Content = _layout;
        }

        public Action Dismissed { get; set; }

        public void SetTitleText(string value) => Title = value;

        public void SetMessageText(string value) => _message.Text = value;

        public void AddLabel(string text) => _layout.Children.Add(new Label { Text = text });

        public Entry AddEntry(string placeholder, string text = null)
        {
            var entry = new Entry { Placeholder = placeholder, Text = text };
            _layout.Children.Add(entry);
            return entry;
        }

        public Picker AddPicker(string title, IEnumerable<string> items, int selected = 0)
        {
            var picker = new Picker { Title = title, ItemsSource = items.ToList() };
            // An empty item list forces SelectedIndex to -1, meaning no selection; otherwise
            // selected is used as given, 0 by default, the first item.
            picker.SelectedIndex = picker.ItemsSource.Count > 0 ? selected : -1;
            _layout.Children.Add(picker);
            return picker;
        }

        public void AddButton(string text, Action tapped)
        {
            // A null text adds no button, so callers can pass null to leave one out.
            if (text != null)
                _layout.Children.Add(new Button { Text = text, Command = new Command(tapped) });
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true keeps the page open; with no Dismissed handler set, back does
            // nothing.
            Dismissed?.Invoke();
            return true;
        }
    }
}
