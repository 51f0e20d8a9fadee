/*
 * Display item for one dashboard value. Only Name and Value live in the ObservableDictionary store
 * through Get and Set; unit, format, type, sequence, status and flag are plain properties. Value
 * and DataContext are untyped objects, so their meaning depends on the code that fills them.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;

namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    /// <summary>
    /// A named value of a dashboard card, shown with its unit (Metric) and number format.
    /// </summary>
    public class DashboardDataField : ObservableDictionary
    {
        public string Name { get => Get<string>(); set => Set(value); }

        public object Value { get => Get<object>(); set => Set(value); }

        public string Metric { get; set; }

        public string Format { get; set; }

        public DataType DataType { get; set; }

        public int SequenceNo { get; set; }

        public AssetHealthStatus Status { get; set; }

        public QualityFlag QualityFlag { get; set; }

        public string Description { get; set; }

        public bool IsOldData { get; set; }

        public bool HasDetail { get; set; }

        public object DataContext { get; set; }
    }
}
