/*
 * Handles the browser redirect with scheme com.dravevio.smartsensor and host oauth by passing the
 * URI string to every registered callback and then reopening MainActivity. The callback list is
 * static, so it is shared across the process. MainActivity dispatches null to the same list on
 * each resume, so callbacks must accept null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace DRAVEVIO.SmartSensor.Apps.Droid
{
    [Activity]
    [IntentFilter(
        new[] { Intent.ActionView },
        Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault },
        DataHost = "oauth",
        DataScheme = "com.dravevio.smartsensor")]
    public class AuthCallbackActivity : Activity
    {
        static readonly List<Action<string>> _callbacks = new List<Action<string>>();
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            DispatchCallbacks(Intent.DataString);
            // Finishes this activity and the ones below it with the same affinity, then starts
            // MainActivity.
            FinishAffinity();
            StartActivity(typeof(MainActivity));
        }

        public static void AddCallback(Action<string> callback)
        {
            _callbacks.Add(callback);
        }

        public static void RemoveCallback(Action<string> callback)
        {
            _callbacks.Remove(callback);
        }

        public static void DispatchCallbacks(string callbackResult)
        {
            // The list is copied first so a callback can call RemoveCallback during dispatch
            // without breaking the loop.
            _callbacks.ToList().ForEach(c => c.Invoke(callbackResult));
        }
    }
}
