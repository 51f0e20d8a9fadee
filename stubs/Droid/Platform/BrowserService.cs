// Android host stand-in: the phone's browser; the console shows the address it would open.
using System;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class BrowserService : IBrowserService
    {
        public bool OpenUri(string uri)
        {
            Console.WriteLine($"(browser opens {uri})");
            return true;
        }
    }
}
