/*
 * Defines a maintenance window by start and end time and the sensors it covers, grouped by sensor
 * type.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Requests
{
    public class MaintenanceScheduleRequest
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public List<SensorListRequest> SensorLists { get; set; }
    }
}
