using System;

namespace NDde.Advanced.Monitor
{
    /// <summary>
    /// Specifies monitoring flags.
    /// </summary>
    [Flags()]
    public enum DdeMonitorFlags
    {
        /// <summary>
        /// Monitors callback activity.
        /// </summary>
        Callback = 0x08000000,

        /// <summary>
        /// Monitors conversation activity.
        /// </summary>
        Conversation = 0x40000000,

        /// <summary>
        /// Monitors error activity.
        /// </summary>
        Error = 0x10000000,

        /// <summary>
        /// Monitors link activity.
        /// </summary>
        Link = 0x20000000,

        /// <summary>
        /// Monitors transaction activity.
        /// </summary>
        Message = 0x06000000,
    }
}
