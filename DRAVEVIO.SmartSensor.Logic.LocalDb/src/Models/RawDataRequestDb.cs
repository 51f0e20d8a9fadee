using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    /// <summary>
    /// A pending raw data request (TimeBasedKPIRequest); each stored request gets its own key, as an
    /// asset may have several.
    /// </summary>
    [Table("RawDataRequestDb")]
    public class RawDataRequestDb
    {
        [PrimaryKey]
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public int AssetID { get; set; }
        [Serialize(typeof(List<TimeBasedKPIValueRequest>))]
        public byte[] Values { get; set; }
        public string AssetUniqueID { get; set; }
    }
}
