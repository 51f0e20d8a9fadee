/*
 * Declares SuccessClosedEventHandler, a delegate that takes no arguments and returns nothing.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void SuccessClosedEventHandler();
}
