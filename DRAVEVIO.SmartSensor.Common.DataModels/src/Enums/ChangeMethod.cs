/*
 * Kinds of change or read request: add, update, delete and get.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Enums
{
    public enum ChangeMethod : int
    {
        Add = 0,
        Update = 1,
        Delete = 2,
        Get = 3
    }
}
