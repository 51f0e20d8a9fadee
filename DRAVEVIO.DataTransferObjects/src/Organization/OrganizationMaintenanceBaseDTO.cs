/*
 * A weekly maintenance window: its type, starting day and time, and ending day and time, as
 * DayOfWeek and TimeSpan values.
 */
using System;

namespace DRAVEVIO.DataTransferObjects.Organization
{
    public abstract class OrganizationMaintenanceBaseDTO : BaseDTO
    {
        public MaintenanceType maintenanceType { get; set; }
        public DayOfWeek startDayOfWeek { get; set; }
        public TimeSpan startTime { get; set; }
        public DayOfWeek endDayOfWeek { get; set; }
        public TimeSpan endTime { get; set; }
    }
}
