/*
 * Holds the measurement unit a user chose for one unit group, as a child row of UserProfileDb. It
 * records the group, the standard, and the symbol and name to show.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("UserMeasurementUnitDb")]
    public class UserMeasurementUnitDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Points at the owning profile's Id; the cascading list on UserProfileDb fills and follows
        /// this key.
        /// </summary>
        [ForeignKey(typeof(UserProfileDb))]
        public int UserProfileId { get; set; }
        public int MeasurementUnitGroupID { get; set; }
        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }
        public string MeasurementUnitSymbol { get; set; }
        public string MeasurementUnitGroupName { get; set; }
    }
}
