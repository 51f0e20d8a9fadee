/*
 * Gathers one sensor's identifier, hardware revision, firmware and base firmware versions,
 * optional commissioning date, feature and property values, and active subscription.
 */
using DRAVEVIO.DataTransferObjects.Sensor;
using System.Collections.Generic;
using System;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class SensorDetailsResponseDTO : BaseDTO
    {
        public string sensorIdentifier { get; set; }
        public HardwareRevisionResponseDTO hardware { get; set; }
        public string firmwareVersion { get; set; }
        public string baseFirmwareVersion { get; set; }
        public DateTime? commissioningDate { get; set; }
        public IList<SensorFeatureValueResponseDTO> features { get; set; }
        public IList<SensorPropertyValueResponseDTO> properties { get; set; }
        public SensorActiveSubscriptionResponseDTO subscription { get; set; }
        /// <summary>
        /// Maps each feature's string key to a flag saying whether editing it is allowed under the
        /// subscription.
        /// </summary>
        public IDictionary<string, bool> featureEditAllowedBySubscription { get; set; }
    }
}
