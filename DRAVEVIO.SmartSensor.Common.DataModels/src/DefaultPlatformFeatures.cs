/*
 * Runs the given action at once, on the calling thread, and does nothing when the action is null.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels
{
    public class DefaultPlatformFeatures : IPlatformFeatures
    {
        public void InvokeOnMainThread(Action action)
        {
            if (action == null) return;

            action();
        }
    }
}
