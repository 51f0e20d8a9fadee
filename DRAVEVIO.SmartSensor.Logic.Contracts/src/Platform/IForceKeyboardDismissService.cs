namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IForceKeyboardDismissService
    {
        /// <summary>
        /// Platform-Dependent service for dismissing the Software-Keyboard
        /// </summary>
        void DismissKeyboard();
    }
}
