/*
 * Pairs a dashboard action with a label, and ToString yields the label for display.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    public class DashboardMenuItem
    {
        public DashboardMenuAction Action { get; set; }

        public string Label { get; set; }

        public override string ToString() => Label;
    }
}
