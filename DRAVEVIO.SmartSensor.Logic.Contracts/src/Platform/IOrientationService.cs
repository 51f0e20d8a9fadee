/*
 * Sets the supported screen orientation to one OrientationType value: portrait, landscape or all.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IOrientationService
    {
        void SetSupportedOrientation(OrientationType orientation);
    }
}
