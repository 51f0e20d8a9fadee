/*
 * Firmware as listed: sensor type, ID and sensor count, creation and update audit fields, and the
 * state with its date. It also holds the deploy date, flashloader version and an optional minimum
 * firmware.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.DataTransferObjects.SensorType;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareResponseDTO : FirmwareBaseResponseDTO
    {
        public SensorTypeDTO sensorType { get; set; }
        public int firmwareID { get; set; }
        public int nrOfSensors { get; set; }
        public DateTime? firmwareCreatedOn { get; set; }
        public int? firmwareCreatedByUserID { get; set; }
        public string firmwareCreatedByUserName { get; set; }
        public int? firmwareUpdatedByUserID { get; set; }
        public string firmwareUpdatedByUserName { get; set; }
        public FirmwareState firmwareState { get; set; }
        public DateTime? firmwareStateDate { get; set; }
        public DateTime? deployDate { get; set; }
        public string flashLoaderVersion { get; set; }
        public int? minimumFirmwareID { get; set; }
        public string minimumFirmwareVersion { get; set; }
        /// <summary>
        /// Compatible firmware entries nest as the same type, so each may carry its own
        /// compatibility list.
        /// </summary>
        public IList<FirmwareResponseDTO> compatibility { get; set; }
    }
}
