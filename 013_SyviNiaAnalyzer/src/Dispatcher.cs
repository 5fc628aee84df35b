/*
 * Routes named events to registered callbacks. Listen appends a callback to the list kept for an
 * event name, and Dispatch invokes that list in registration order on the calling thread.
 */
using System;
using System.Collections.Generic;

namespace SyviNia.Analyzer
{
    /// <summary>
    /// A listener of a dispatched event: the sender and the data given to Dispatch.
    /// </summary>
    public delegate void DispatcherDelegate(object sender, object data);

    public class Dispatcher
    {
        private Dictionary<string, List<DispatcherDelegate>> listeners =
            new Dictionary<string, List<DispatcherDelegate>>();

        /// <summary>
        /// A callback registered twice for one name runs twice. Names are compared case-sensitively
        /// by the dictionary's default comparer.
        /// </summary>
        public void Listen(String eventName, DispatcherDelegate callback)
        {
            List<DispatcherDelegate> list;

            if (!listeners.TryGetValue(eventName, out list))
            {
                listeners[eventName] = list = new List<DispatcherDelegate>();
            }

            list.Add(callback);
        }

        public void Dispatch(String eventName)
        {
            Dispatch(eventName, null, null);
        }

        public void Dispatch(String eventName, object sender)
        {
            Dispatch(eventName, sender, null);
        }

        /// <summary>
        /// An event name with no listeners does nothing. An exception from one callback stops the
        /// remaining callbacks from running.
        /// </summary>
        public void Dispatch(String eventName, object sender, object data)
        {
            List<DispatcherDelegate> list;

            if (listeners.TryGetValue(eventName, out list))
            {
                foreach (DispatcherDelegate callback in list)
                {
                    callback(sender, data);
                }
            }
        }
    }
}
