/*
 * Android application class for the whole process. It turns off debugging, asks for a large heap
 * and resets StrictMode's VM policy at startup.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    [Application(Debuggable = false, LargeHeap = true)]
    public class MainApplication : Application
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer) { }

        public override void OnCreate()
        {
            base.OnCreate();

            // An empty builder turns on no checks or penalties, and it replaces any VM policy set
            // earlier.
            StrictMode.SetVmPolicy(new StrictMode.VmPolicy.Builder().Build());
        }
    }
}
