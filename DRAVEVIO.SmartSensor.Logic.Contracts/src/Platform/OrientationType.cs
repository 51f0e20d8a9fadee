/*
 * Orientation choices passed to IOrientationService.SetSupportedOrientation, where All covers
 * both.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public enum OrientationType
    {
        Portrait,
        Landscape,
        All
    }
}
