/*
 * Publish/subscribe hub keyed by event type. The nested generic class holds one static delegate
 * for each T, so Post<T> synchronously calls only the handlers subscribed for exactly that T.
 */
using System;

namespace SOLLETIX.Helpers
{
    public static class EventAggregator
    {
        public static void Subscribe<T>(Action<object, T> eventCallback)
        {
            // Subscribing the same handler twice makes it run twice for each post.
            Event<T>.EventCallback += eventCallback;
        }

        public static void Unsubscribe<T>(Action<object, T> eventCallback)
        {
            Event<T>.EventCallback -= eventCallback;
        }

        public static void Post<T>(object sender, T eventData)
        {
            Event<T>.Post(sender, eventData);
        }

        private static class Event<T>
        {
            public static Action<object, T> EventCallback;

            public static void Post(object sender, T eventData)
            {
                EventCallback?.Invoke(sender, eventData);
            }
        }
    }
}
