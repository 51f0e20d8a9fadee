/*
 * Maintenance activity kinds; FOTA is the only one besides the default Undefined.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum MaintenanceActivityType
    {
        Undefined = 0,

        FOTA = 1
    }
}
