namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    /// <summary>
    /// One card of the asset dashboard; DataSource is what the card lists.
    /// </summary>
    public class DashboardCard
    {
        public DashboardCard(DashboardCardType type, object dataSource)
        {
            Type = type;
            DataSource = dataSource;
        }

        public DashboardCardType Type { get; }

        public object DataSource { get; }
    }
}
