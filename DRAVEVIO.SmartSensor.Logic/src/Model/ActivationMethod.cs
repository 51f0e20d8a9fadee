/*
 * The ways a sensor can be activated, carried in ActivationParameters.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum ActivationMethod
    {
        Nfc,
        ButtonClick,
        Vibration,
        ManualFlip
    }
}
