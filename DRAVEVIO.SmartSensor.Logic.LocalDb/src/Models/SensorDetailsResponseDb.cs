/*
 * Stores one sensor's details as a single local SQLite row. Identifier, firmware versions and
 * commissioning date are plain columns. Nested data sits in byte-array columns whose Serialize
 * attribute names the type each holds: hardware, properties, subscription, features and
 * per-feature edit permissions. Rows belong to an asset through AssetUniqueID.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("SensorDetailsResponseDb")]
    public class SensorDetailsResponseDb
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        [ForeignKey(typeof(AssetDb))]
        public string AssetUniqueID { get; set; }
        public string SensorIdentifier { get; set; }
        [Serialize(typeof(HardwareRevisionResponse))]
        public byte[] Hardware { get; set; }
        public string BaseFirmwareVersion { get; set; }
        public string FirmwareVersion { get; set; }
        public DateTime? CommissioningDate { get; set; }
        [Serialize(typeof(List<SensorPropertyValueResponse>))]
        public byte[] Properties { get; set; }
        [Serialize(typeof(SensorSubscriptionDetailsResponse))]
        public byte[] Subscription { get; set; }
        /// <summary>
        /// Unlike the other serialized columns, features are stored as a list of request models,
        /// not response models.
        /// </summary>
        [Serialize(typeof(List<SensorFeatureValueRequest>))]
        public byte[] Features { get; set; }
        [Serialize(typeof(Dictionary<string, bool>))]
        public byte[] FeatureEditAllowedBySubscription { get; set; }
    }
}
