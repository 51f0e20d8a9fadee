// Android host stand-in: the phone's screen and touch, as text. Prints the current page and popup
// (titles, labels, entries, buttons) and carries out typed lines on them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Host
{
    public static class Screen
    {
        public const string Help = "tap <button> | type <entry> = <text> | back | pause | quit";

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
            var page = Top;
            if (page == null)
                return string.Empty;
            var text = new StringBuilder($"== {page.Title} ==\n");
            foreach (var element in Elements(page))
            {
                switch (element)
                {
                    case Label label when !string.IsNullOrEmpty(label.Text):
                        text.AppendLine(label.Text);
                        break;
                    case Entry entry:
                        text.AppendLine($"[{entry.Placeholder}: {entry.Text}]");
                        break;
                    case Button button when button.IsVisible:
                        text.AppendLine($"<{button.Text}>");
                        break;
                }
            }
            return text.ToString();
        }

        /// <summary>
        /// Carries out one typed line; false when nothing on the screen matches it.
        /// </summary>
        public static bool Do(string line)
        {
            var page = Top;
            if (line.StartsWith("tap "))
            {
                var button = Elements(page).OfType<Button>().FirstOrDefault(b => Matches(b.Text, line.Substring(4)));
                button?.Command?.Execute(button.CommandParameter);
                return button != null;
            }
            if (line.StartsWith("type ") && line.Contains(" = "))
            {
                var name = line.Substring(5, line.IndexOf(" = ") - 5);
                var entry = Elements(page).OfType<Entry>().FirstOrDefault(e => Matches(e.Placeholder, name));
                if (entry != null)
                    entry.Text = line.Substring(line.IndexOf(" = ") + 3);
                return entry != null;
            }
            if (line == "back")
            {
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
