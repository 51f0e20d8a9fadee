// Android host stand-in: the phone's screen and touch, as text. Prints the current page and popup
// (titles, labels, entries, pickers, buttons) and carries out typed lines on the one on top.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Host
{
    public static class Screen
    {
        public const string Help = "tap <button> | answer <popup button> | type <entry or picker> = <text> | menu | back | pause | quit";

        /// <summary>
        /// The popup on top when one is shown, else the current page.
        /// </summary>
        public static Page Top
        {
            get
            {
                var main = Application.Current?.MainPage;
                var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
                while (top is NavigationPage navigation)
                    top = navigation.CurrentPage;
                return top;
            }
        }

        public static string Render()
        {
            var main = Application.Current?.MainPage;
            if (main == null)
                return string.Empty;
            var text = new StringBuilder();
            Append(text, "==", (main as NavigationPage)?.CurrentPage ?? main);
            var popup = main.Navigation.ModalStack.LastOrDefault();
            if (popup != null)
                Append(text, "--", popup);
            return text.ToString();
        }

        private static void Append(StringBuilder text, string frame, Page page)
        {
            text.AppendLine($"{frame} {page.Title} {frame}");
            foreach (var element in Elements(page))
            {
                switch (element)
                {
                    case Label label when !string.IsNullOrEmpty(label.Text):
                        text.AppendLine(label.Text);
                        break;
                    case Entry entry:
                        text.AppendLine($"[{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}]");
                        break;
                    case Picker picker:
                        text.AppendLine($"[{picker.Title}: {picker.SelectedItem}] ({string.Join(" | ", picker.Items)})");
                        break;
                    case Button button when button.IsVisible:
                        text.AppendLine($"<{button.Text}>");
                        break;
                }
            }
        }

        /// <summary>
        /// Carries out one typed line; false when nothing on the screen matches it.
        /// </summary>
        public static bool Do(string line)
        {
            var page = Top;
            if (line.StartsWith("tap ") || line.StartsWith("answer "))
            {
                var button = Elements(page).OfType<Button>().FirstOrDefault(b => b.IsVisible && Matches(b.Text, line.Substring(line.IndexOf(' ') + 1)));
                // Runs only the button's Command with its parameter. Unlike a tap on a phone, this
                // raises no Clicked event and checks neither IsEnabled nor the command's
                // CanExecute.
                button?.Command?.Execute(button.CommandParameter);
                return button != null;
            }
            // A typed line ends trimmed, so "type X =" types an empty text.
            if (line.StartsWith("type ") && line.EndsWith(" ="))
                line += " ";
            if (line.StartsWith("type ") && line.Contains(" = "))
            {
                var name = line.Substring(5, line.IndexOf(" = ") - 5);
                var value = line.Substring(line.IndexOf(" = ") + 3);
                var entry = Elements(page).OfType<Entry>().FirstOrDefault(e => Matches(e.Placeholder, name));
                if (entry != null)
                    entry.Text = value;
                var picker = Elements(page).OfType<Picker>().FirstOrDefault(p => Matches(p.Title, name));
                if (picker != null)
                    picker.SelectedIndex = picker.Items.ToList().FindIndex(i => Matches(i, value));
                return entry != null || picker?.SelectedIndex >= 0;
            }
            if (line == "menu")
            {
                DependencyManager.Resolve<INavigationManager>().ShowNavigationMenu();
                return true;
            }
            if (line == "back")
            {
                // The result of SendBackButtonPressed is dropped, so a back press that no page
                // handles changes nothing. On Android, Xamarin.Forms passes such a back press on
                // to the activity's default handling.
                page?.SendBackButtonPressed();
                return true;
            }
            return false;
        }

        private static bool Matches(string text, string typed) =>
            string.Equals(text?.Trim(), typed.Trim(), StringComparison.OrdinalIgnoreCase);

        private static IEnumerable<Element> Elements(Element root)
        {
            if (root == null)
                yield break;
            foreach (var child in ((IElementController)root).LogicalChildren)
            {
                yield return child;
                foreach (var nested in Elements(child))
                    yield return nested;
            }
        }
    }
}
