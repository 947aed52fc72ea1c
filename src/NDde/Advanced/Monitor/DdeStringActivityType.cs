namespace NDde.Advanced.Monitor
{
    /// <summary>
    /// Describes a string activity type.
    /// </summary>
    public enum DdeStringActivityType
    {
        /// <summary>
        /// A DdeString was created.
        /// </summary>
        Create = 1,

        /// <summary>
        /// A DdeString was kept.
        /// </summary>
        Keep,

        /// <summary>
        /// A DdeString was deleted.
        /// </summary>
        Delete,

        /// <summary>
        /// The number of kepts of a DdeString was reduced to zero. 
        /// </summary>
        /// <remarks>It will be deleted shortly.</remarks>
        CleanUp
    }
}
