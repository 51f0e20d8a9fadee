using SQLite;
using SQLiteNetExtensions.Attributes;
using System;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    /// <summary>
    /// The feature value is kept as JSON text, since a column cannot hold any object.
    /// </summary>
    [Table("SensorFeatureValueRequestDb")]
    public class SensorFeatureValueRequestDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(SensorFeatureDb))]
        public string SensorIdentifier { get; set; }
        public string FeatureKey { get; set; }
        public string FeatureValue { get; set; }
        public DateTime TimeStamp { get; set; }
        public bool IsVisible { get; set; }
        public string FeatureName { get; set; }
        public int FeatureKeySequenceNo { get; set; }
    }
}
