/*
 * Keeps one local SQLite row per sensor, keyed by its identifier. Its feature values live in a
 * child table that the cascading relation saves, reads and deletes together with the row.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorFeatureDb")]
    public class SensorFeatureDb
    {
        [PrimaryKey]
        public string SensorIdentifier { get; set; }
        public string UniqueId { get; set; }
        public int SensorTypeId { get; set; }
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<SensorFeatureValueRequestDb> Features { get; set; }
    }
}
