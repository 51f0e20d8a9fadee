using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    /// <summary>
    /// Model representing firmware details
    /// </summary>
    public class FirmwareDetailsResponse
    {
        /// <summary>
        /// Firmware Id
        /// </summary>
        public int FirmwareID { get; set; }

        /// <summary>
        /// Firmware path
        /// </summary>
        public string FirmwarePath { get; set; }

        /// <summary>
        /// SensorType
        /// </summary>
        public SensorType SensorType { get; set; }

        /// <summary>
        /// Measurement types enabled for the firmware
        /// At the moment, with the downstream message of type FirmwareDetails, this is a plain list
        /// without using the devicegroup
        /// </summary>
        public IList<FirmwareMeasurementTypeResponse> MeasurementTypes { get; set; }


        /// <summary>
        /// Sensor features enabled for the firmware
        /// </summary>
        public IList<FirmwareSensorFeatureResponse> SensorFeatures { get; set; }


        /// <summary>
        /// Firmware properties
        /// </summary>
        public IList<FirmwarePropertyResponse> FirmwareProperties { get; set; }

        /// <summary>
        /// Firmware Version
        /// </summary>
        public string FirmwareVersion { get; set; }
       
    }
}
