/*
 * Thin wrappers over Xamarin.Forms MessagingCenter, where T is the sender type and key is the
 * message name. Subscribers only get sends that match both, and Unsubscribe must use the same
 * pair.
 */
using System;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class MessagingUtils
    {
        public static void Send<T>(T sender, string key)
            where T : class =>
            MessagingCenter.Send(sender, key);

        public static void Subscribe<T>(object subscriber, string key, Action<T> callback)
            where T : class =>
            MessagingCenter.Subscribe(subscriber, key, callback);

        public static void Unsubscribe<T>(object subscriber, string key)
            where T : class =>
            MessagingCenter.Unsubscribe<T>(subscriber, key);
    }
}
