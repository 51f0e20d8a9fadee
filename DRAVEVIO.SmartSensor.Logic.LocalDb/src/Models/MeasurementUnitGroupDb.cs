/*
 * Local row for a group of measurement units, keyed by group ID.
 */
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("MeasurementUnitGroupDb")]
    public class MeasurementUnitGroupDb
    {
        [PrimaryKey]
        public int MeasurementUnitGroupID { get; set; }
        public string MeasurementUnitGroupName { get; set; }
        /// <summary>
        /// Units attach by MeasurementUnitGroupID and cascade with WithChildren calls.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<MeasurementUnitDb> MeasurementUnits { get; set; }
    }
}
