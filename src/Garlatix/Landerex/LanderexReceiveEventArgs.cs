using System;
using Garlatix.Landerex;

namespace Garlatix.Landerex
{
    /// <summary>
    /// LanderexClient Receive assistance data
    /// </summary>
    public class LanderexReceiveEventArgs : EventArgs
    {
        /// <summary>
        /// Command code
        /// </summary>
        public LanderexDefines.Command Command
        {
            get;
            private set;
        }

        /// <summary>
        /// Response data
        /// </summary>
        public LanderexResponseData Response
        {
            get;
            private set;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="response">Response data</param>
        public LanderexReceiveEventArgs(LanderexResponseData response)
        {
            Response = response;
            // Command(bit4) is 0.
            Command = (LanderexDefines.Command)((byte)response.Command & ~(byte)LanderexDefines.Command.ResponseMask);
        }
    }
}
