/*
 * A maintenance window of one activity type between a start and an end date, with a unique id and
 * the identifiers of the sensors it lists.
 */
using System.Collections.Generic;
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;


namespace DRAVEVIO.SmartSensor.Common.DataModels.Responses
{
    public class MaintenanceScheduleResponse
    {
        public string UniqueId { get; set; }

        public MaintenanceActivityType MaintenanceType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public List<string> SensorIdentifiers { get; set; }
    }

}
