/*
 * Contract for running an Action on the platform's main thread.
 */
using System;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Contracts
{
    public interface IPlatformFeatures
    {
        void InvokeOnMainThread(Action action);
    }
}
