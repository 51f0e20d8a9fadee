/*
 * Replaces GenericPage's layout with one built by hand for the dashboard view model. It lays out
 * the view model's commands except the event-comment ones, then each card's content as labels,
 * entries and buttons. Commands that take an EventLogCommentRequest are held back and attached to
 * each row of an Event card. _comments keeps typed text per event ID, so a rebuild restores what
 * was typed. Watch is called on each collection and data source before its contents are read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Pages
{
    /// <summary>
    /// The asset dashboard: the generic layout, then each card's content. An open event's row has a
    /// comment entry, and its actions get the comment request for that event as the card's row builds it.
    /// </summary>
    public class AssetDashboardPage : GenericPage, IAssetDashboardPage
    {
        /// <summary>
        /// Keyed by EventLogId and never cleared, so a comment outlives later rebuilds and stays
        /// until it is overwritten.
        /// </summary>
        private readonly Dictionary<long, string> _comments = new Dictionary<long, string>();

        protected override void Refresh()
        {
            // Any other binding context gets the base layout.
            if (!(BindingContext is AssetDashboardViewModel viewModel))
            {
                base.Refresh();
                return;
            }
            // The whole layout is rebuilt on every refresh.
            Layout.Children.Clear();
            // Commands taking an EventLogCommentRequest are split off, and Lay gets only the
            // others. These commands need one event's request, so they are offered per row below.
            var eventCommands = viewModel.Commands.Where(c => ParameterType(c.Value) == typeof(EventLogCommentRequest)).ToList();
            Lay(viewModel, viewModel.Commands.Except(eventCommands).ToDictionary(c => c.Key, c => c.Value));
            Watch(viewModel.MenuItems);
            Watch(viewModel.DashboardCards);
            // ToList takes a snapshot, so the loop runs over a copy of the cards.
            foreach (var card in viewModel.DashboardCards.ToList())
            {
                Layout.Children.Add(new Label { Text = $"{card.Type} card:" });
                if (card.DataSource is DashboardAssetDataSource asset)
                {
                    Watch(asset);
                    Layout.Children.Add(new Label { Text = $"AssetType: {asset.AssetType}, SerialNumber: {asset.SerialNumber}, ExternalReference: {asset.ExternalReference}" });
                    AddFields(asset.MandatoryValues);
                    AddFields(asset.OptionalValues);
                }
                else if (card.DataSource is IEnumerable<EventLogResponse> events)
                    AddEvents(events, card.Type == DashboardCardType.Event ? eventCommands : null, viewModel);
                else
                    AddFields(card.DataSource as IEnumerable<DashboardDataField>);
            }
        }

        private void AddFields(IEnumerable<DashboardDataField> fields)
        {
            Watch(fields);
            // A null sequence lays out nothing.
            foreach (var field in fields?.ToList() ?? new List<DashboardDataField>())
            {
                Layout.Children.Add(new Label { Text = $"- {ItemText(field)}" });
                // Uses the view model's "ShowSensorItemDetail" command, with the field's
                // DataContext as parameter.
                if (field.HasDetail)
                    Layout.Children.Add(new Button { Text = $"ShowSensorItemDetail {field.Name}", Command = ((AssetDashboardViewModel)BindingContext).Commands["ShowSensorItemDetail"], CommandParameter = field.DataContext });
            }
        }

        private void AddEvents(IEnumerable<EventLogResponse> events, List<KeyValuePair<string, ICommand>> commands, AssetDashboardViewModel viewModel)
        {
            Watch(events);
            foreach (var item in events.ToList())
            {
                // The closing reason is added only when present, and a missing type name falls
                // back to the numeric type ID.
                var reason = item.ClosingReason == null ? null : $", {item.ClosingReason}";
                Layout.Children.Add(new Label { Text = $"- #{item.EventLogId} {item.EventDescription} ({item.EventTypeName ?? item.EventTypeID.ToString()}{reason})" });
                if (commands == null)
                    continue;
                // Captured by the handlers below, so each entry and button works on its own event.
                var id = item.EventLogId;
                // Restores text typed before a rebuild; GetValueOrDefault gives null when none was
                // typed.
                var entry = new Entry { Placeholder = $"Comment {id}", Text = _comments.GetValueOrDefault(id) };
                entry.TextChanged += (s, e) => _comments[id] = e.NewTextValue;
                Layout.Children.Add(entry);
                foreach (var command in commands)
                    Layout.Children.Add(new Button
                    {
                        Text = $"{command.Key} {id}",
                        Command = new Command(() => command.Value.Execute(new EventLogCommentRequest { EventLogID = id, Comment = _comments.GetValueOrDefault(id) }))
                    });
            }
        }
    }
}
