/*
 * Asset response that adds plant, group, battery, monitoring, responsible person, firmware,
 * pictures, labels and condition indexes to the sensor response fields.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetExtendedResponseDTO : AssetSensorResponseDTO
    {
        public string externalReference { get; set; }
        public string plantName { get; set; }
        public int? assetGroupID { get; set; }
        public int batteryLevel { get; set; }
        /// <summary>
        /// Not nullable, so an asset with no value set still carries DateTime's default.
        /// </summary>
        public DateTime lastMeasurementTimeStamp { get; set; }
        public int? assetResponsibleID { get; set; }
        public string assetResponsibleName { get; set; }
        public bool isMonitored { get; set; }
        public string firmwareVersion { get; set; }
        public bool isGroup { get; set; }
        public IList<AssetPictureResponseDTO> assetPictures { get; set; }
        public IList<string> labels { get; set; }
        public IList<ConditionIndexDTO> condition { get; set; }
    }
}
