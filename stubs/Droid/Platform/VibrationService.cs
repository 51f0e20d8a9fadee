// Android host stand-in: the phone's vibration motor; the console shows it.
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class VibrationService : IVibrationService
    {
        public void StartVibration(int timeout) => Console.WriteLine($"(phone vibrates, {timeout})");

        public bool StopVibration()
        {
            Console.WriteLine("(phone stops vibrating)");
            return true;
        }
    }
}
