namespace NDde.Advanced
{
    /// <summary>
    /// Filters transactions.
    /// </summary>
    public interface IDdeTransactionFilter
    {
        /// <summary>
        /// Determines whether to abort a transaction before it is processed.
        /// </summary>
        /// <param name="t">A transaction.</param>
        /// <returns>True to abort the transaction; otherwise, false.</returns>
        /// <remarks>If a xaction passes through the filter then it is processed normally. Use the filter to
        /// cancel selective transactions. When overriding this method it is not necessary to call the base class.
        /// </remarks>
        bool PreFilterTransaction(DdeTransaction t);
    }
}
