namespace NDde.Advanced.Monitor
{
    /// <summary>
    /// Specifies the transaction method used to send the message.
    /// </summary>
    public enum DdeMessageActivityKind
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
