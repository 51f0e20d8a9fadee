/*
 * Forwards the action to the platform features container to run it on the main thread.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class TaskUtils
    {
        public static void InvokeOnMainThread(Action action) => PlatformFeaturesContainer.Instance.InvokeOnMainThread(action);
    }
}
