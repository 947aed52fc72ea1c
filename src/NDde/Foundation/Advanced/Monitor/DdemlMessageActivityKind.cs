namespace NDde.Foundation.Advanced.Monitor
{
    /// <summary>
    /// Specifies the transaction method used to send the message.
    /// </summary>
    internal enum DdemlMessageActivityKind
    {
        /// <summary>
        /// The message was posted.
        /// </summary>
        Post,

        /// <summary>
        /// The message was sent.
        /// </summary>
        Send
    }
}
