/*
 * Condition index grades numbered from Good 1 to Poor 3; -1 is NotApplicable.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum ConditionIndexStatus : int
    {
        NotApplicable = -1,
        Unknown = 0,
        Good = 1,
        Tolerable = 2,
        Poor = 3
    }
}
