/*
 * Device permission kinds, each with a fixed explicit value (2, 4, 7, 11).
 */
namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public enum PermissionType
    {
        Camera = 2,
        Location = 4,
        Photos = 7,
        Storage = 11
    }
}
