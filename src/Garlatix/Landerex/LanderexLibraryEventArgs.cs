using System;
using Garlatix.Landerex;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LanderexClient event assistance data
    /// </summary>
    public class LanderexLibraryEventArgs : EventArgs
    {
        /// <summary>
        /// Event code
        /// </summary>
        public LanderexDefines.EventCode EventCode
        {
            get;
            private set;
        }

        /// <summary>
        /// Event data
        /// </summary>
        public LanderexEventData EventData
        {
            get;
            private set;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="code">Event code</param>
        public LanderexLibraryEventArgs(LanderexDefines.EventCode code, LanderexEventData data)
        {
            // Both values are stored as given; the event data may be null, and nothing checks that
            // it matches the event code.
            EventCode = code;
            EventData = data;
        }
    }
}
