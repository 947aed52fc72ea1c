namespace NDde.Foundation.Advanced.Monitor
{
    /// <summary>
    /// Describes a string activity type.
    /// </summary>
    internal enum DdemlStringActivityType
    {
        /// <summary>
        /// A DdemlString was created.
        /// </summary>
        Create = 1,

        /// <summary>
        /// A DdemlString was kept.
        /// </summary>
        Keep,

        /// <summary>
        /// A DdemlString was deleted.
        /// </summary>
        Delete,

        /// <summary>
        /// The number of kepts of a DdemlString was reduced to zero. 
        /// </summary>
        /// <remarks>It will be deleted shortly.</remarks>
        CleanUp
    }
}
